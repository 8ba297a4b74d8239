// The rules the jobs rest on: levels, cutting, rating and rounding, score syncing, ad and rating
// prompts.
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void LevelsNeedMoreThanTheirXpAndTrophiesSitOnLevelOneAndEveryFifth()
    {
        // No PlayerPrefs lines are given, so the points start from none saved.
        start();
        LevelManager levels = LevelManager.getInstance();
        // After 9000 points the level is still 0, and after 18000 it is 1 and halfway to the next.
        levels.addPoints(9000);
        Assert.Equal(0, levels.getLevel());
        levels.addPoints(9000);
        Assert.Equal(1, levels.getLevel());
        Assert.Equal(0.5f, levels.getLevelProgress());
        // Trophy levels are 1 and every fifth level, so 1, 5 and 10 take indices 0, 1 and 2, and a
        // level that is not a trophy level, such as 11, gives -1.
        Assert.True(levels.isTrophyLevel(1) && levels.isTrophyLevel(25) && !levels.isTrophyLevel(6));
        Assert.Equal(2, levels.getTrophyIndex(10));
        Assert.Equal(-1, levels.getTrophyIndex(11));
        // Ten million more points stop at level 25 with progress 0 there, and that level is saved
        // under SavedCurrentLevel.
        levels.addPoints(10000000);
        Assert.Equal(25, levels.getLevel());
        Assert.Equal(0f, levels.getLevelProgress());
        Assert.Equal(25, PlayerPrefs.GetInt("SavedCurrentLevel"));
    }

    [Fact]
    public void MeshManagerCutsAShapeIntoPiecesWhoseAreasMakeTheWhole()
    {
        toRound();
        GameController game = the<GameController>();
        // A clone of the first child of the shapes resource is a square of about 40000 in area,
        // about 200 on a side, placed at x = 1000 for the cuts below.
        GameObject shape = (GameObject)Object.Instantiate(((GameObject)Resources.Load("shapes")).transform.GetChild(0).gameObject);
        shape.transform.position = new Vector3(1000, 0, 0);
        MeshManager meshes = new MeshManager(shape);
        meshes.addSpriteMesh(game.createSpriteMesh(shape.GetComponent<tk2dSprite>(), shape));
        float whole = meshes.getTotalArea();
        // Abs accepts the area with either sign.
        Assert.InRange(Mathf.Abs(whole), 39000, 41000);

        // A cut at x = 1200 misses the square, which spans about 900 to 1100. A cut from y = -200
        // that stops at the centre does not cross it. So neither cuts, and one piece remains.
        Assert.False(meshes.cut(new Vector3(1200, -200, 0), new Vector3(1200, 200, 0)));
        Assert.False(meshes.cut(new Vector3(1000, -200, 0), new Vector3(1000, 0, 0)));
        Assert.Equal(1, meshes.getMeshCount());
        // The diagonal through the centre (1000, 0) gives two pieces whose areas still add to the
        // whole, each within 400 (1%) of half.
        Assert.True(meshes.cut(new Vector3(900, -200, 0), new Vector3(1100, 200, 0)));
        Assert.Equal(2, meshes.getMeshCount());
        Assert.Equal(whole, meshes.getTotalArea(), 1f);
        Assert.Equal(whole / 2, meshes.getMeshAt(0).getArea(), 400f);

        // Three squares nested as sprite, child and grandchild: each counts once and is cut once.
        GameObject[] squares = new GameObject[3];
        for (int i = 0; i < 3; ++i)
        {
            squares[i] = (GameObject)Object.Instantiate(((GameObject)Resources.Load("shapes")).transform.GetChild(0).gameObject);
            squares[i].transform.position = new Vector3(-1000, 0, 0);
            if (i > 0)
                squares[i].transform.parent = squares[i - 1].transform;
        }
        // The three clones sit at x = -1000, each parented to the one before. The hierarchy built
        // from the top sprite lets one MeshManager count all three areas.
        SpriteMesh nested = game.createSpriteMesh(squares[0].GetComponent<tk2dSprite>(), squares[0]);
        game.createMeshHierarchy(squares[0], nested);
        MeshManager nestedMeshes = new MeshManager(squares[0]);
        nestedMeshes.addSpriteMesh(nested);
        Assert.Equal(3 * whole, nestedMeshes.getTotalArea(), 3f);
        Assert.InRange(nested.getCentroid().x, -5, 5);
        // The diagonal through (-1000, 0) cuts all three squares. The total stays three times the
        // whole, and the six SpriteMesh pieces lie under the two resulting pieces' hierarchies.
        Assert.True(nestedMeshes.cut(new Vector3(-1100, -200, 0), new Vector3(-900, 200, 0)));
        Assert.Equal(3 * whole, nestedMeshes.getTotalArea(), 3f);
        Assert.Equal(6, nested.GetComponentsInChildren<SpriteMesh>().Length + nestedMeshes.getMeshAt(1).GetComponentsInChildren<SpriteMesh>().Length);
    }

    [Fact]
    public void CutsAreRatedByTheLargestPieceAndTheLabelsAddUpTo100()
    {
        toRound();
        GameController game = the<GameController>();
        // A 57.5 / 42.5 cut of the square.
        Player.Swipe(335, 300, 335, 660);
        // A nice cut scores 50, and the rounded percentage labels still sum to 100.
        Assert.Equal("nice", text("statusText(Clone)"));
        Assert.Equal(50, game.getTotalPoints());
        Assert.Equal(100, percentages());
        run(4);
        // Three quarters of the square and all of its top on one side.
        Player.Swipe(370, 300, 370, 700);
        // A bad cut adds only 10, making 60.
        Assert.Equal("bad", text("statusText(Clone)"));
        Assert.Equal(60, game.getTotalPoints());
        Assert.Equal(100, percentages());
        run(4);
        float time = the<Timer>().getTime();
        // This cut, rated good, adds between 81 and 99 points and between 2.5 and 5 seconds to the
        // timer.
        Player.Swipe(325, 300, 325, 660);
        Assert.Equal("good", text("statusText(Clone)"));
        Assert.InRange(game.getTotalPoints(), 141, 159);
        Assert.InRange(the<Timer>().getTime() - time, 2.5f, 5f);
        Assert.Equal(100, percentages());
    }

    [Fact]
    public void HiscoreAndServerScoreTakeTheHigherBothWays()
    {
        start("saved_hiscore=500", "score_server_logged_in=1");
        // start() resets every static field, Social's stored scores too, so the server score is
        // reported after it. The user is authenticated first because Social keeps a score only for
        // a signed-in user.
        Social.localUser.Authenticate(ok => Social.ReportScore(800, "LEADERBOARD_ID", reported => { }));
        run(6);
        // After the run the server's 800 beats the saved 500 and is saved too.
        Assert.Equal(800, ScoreKeeper.getInstance().getHiscore());
        Assert.Equal(800, PlayerPrefs.GetInt("saved_hiscore"));

        start("saved_hiscore=900", "score_server_logged_in=1");
        // Now the saved 900 beats the server's 800 and is sent up. A later game over with 300
        // lowers neither.
        Social.localUser.Authenticate(ok => Social.ReportScore(800, "LEADERBOARD_ID", reported => { }));
        run(6);
        long server = 0;
        Social.LoadScores("LEADERBOARD_ID", scores => server = scores[0].value);
        Assert.Equal(900, server);
        ScoreKeeper.getInstance().onGameOver(300);
        Assert.Equal(900, ScoreKeeper.getInstance().getHiscore());
        Social.LoadScores("LEADERBOARD_ID", scores => server = scores[0].value);
        Assert.Equal(900, server);
    }

    [Fact]
    public void MainMenuShowsAnAdEveryThirdVisitAndCountsTheOthersTowardTheRatePrompt()
    {
        toMain();
        // Counting the visit that toMain makes, main is shown seven times. said() returns all
        // output since restart. Three visits show an interstitial, and the other four raise
        // SavedRateCount to 4.
        for (int i = 0; i < 6; ++i)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("main");
            run(1);
        }
        Assert.Equal(3, said().Split('\n').Count(l => l == "ad: interstitial"));
        Assert.Equal(4, PlayerPrefs.GetInt("SavedRateCount"));
    }

    [Fact]
    public void ThirdLaterMeansNeverAgain()
    {
        // Ads are off, and the stored counts put the rate prompt on main with two later answers
        // already given. The back key gives the third, which sets SavedRefusedRateGame and clears
        // the count.
        toMain("ads_enabled=0", "SavedRateCount=6", "SavedLaterRateCount=2");
        Player.Back();
        run(1);
        Assert.Equal(1, PlayerPrefs.GetInt("SavedRefusedRateGame"));
        Assert.Equal(0, PlayerPrefs.GetInt("SavedRateCount"));
        // Once the prompt is refused, no MessageBox appears even with the count back at 6 and
        // SavedRatedLastYear at 2000, and the visit leaves the count at 6.
        PlayerPrefs.SetInt("SavedRatedLastYear", 2000);
        PlayerPrefs.SetInt("SavedRateCount", 6);
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
        run(1);
        Assert.Null(find("MessageBox(Clone)"));
        Assert.Equal(6, PlayerPrefs.GetInt("SavedRateCount"));
    }
}
