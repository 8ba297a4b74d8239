// One test a job (design.md §1), through the host's scenes.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : Play
{
    [Fact]
    public void J1_StartFadesTheSplashIntoTheMainMenu()
    {
        start();
        run(1);
        // One second in, only the splash scene and its logo sound have been printed.
        Assert.Equal("scene: splash\nsound: logo\n", said());
        run(5);
        Assert.Contains("scene: main", said());
        Assert.Equal("0", the<MainMenuController>()._levelLabel.text);
        string[] trophies = find("content").GetComponentsInChildren<TrophyItem>().Select(t => t._levelLabel.text).ToArray();
        Assert.Equal(new[] { "1", "5", "??", "??", "??", "??" }, trophies);
        Assert.Equal(4, ProductsManager.getInstance().getProductCount(ProductsManager.TimePack_1));
        // A blank line and a line without a colon are skipped.
        Engine.RegisterAsset("languages/English", () => new TextAsset("yes:yes\n\nno colon\nok:ok"));
        LanguageManager.getInstance().setLanguage(SystemLanguage.English);
        Assert.Equal("ok", LanguageManager.getInstance().getText("ok"));
    }

    [Fact]
    public void J2_MainMenuButtonsOpenTheirScreens()
    {
        toMain("SavedCurrentLevel=1");
        Assert.Contains("ad: interstitial", said());
        tap("optionsButton");
        run(1);
        Assert.NotNull(find("OptionsMenu(Clone)"));
        tap("close");
        run(1);
        Assert.Null(find("OptionsMenu(Clone)"));

        tap("moreGamesButton");
        tap("facebookButton");
        tap("achievementsButton");
        tap("leaderboardsButton");
        string shown = said();
        Assert.Contains("url: http://moregames.example", shown);
        Assert.Contains("url: https://www.facebook.com/ExampleStudio", shown);
        Assert.Contains("score server: achievements", shown);
        Assert.Contains("score server: leaderboard", shown);

        Application.internetReachability = NetworkReachability.NotReachable;
        tap("facebookButton");
        run(1);
        Assert.DoesNotContain("url:", said());
        Assert.Equal("No internet connection.", text("text"));
        tap("0");
        run(1);
        // Reachability is static and outlives this test, so it goes back online before the next
        // check or test.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        float x = find("content").transform.localPosition.x;
        tap("rightScrollButton");
        run(1);
        Assert.True(find("content").transform.localPosition.x < x);
        x = find("content").transform.localPosition.x;
        tap("leftScrollButton");
        run(1);
        Assert.True(find("content").transform.localPosition.x > x);

        tap("1");
        run(1);
        Assert.Equal("You made your first cuts!", text("textLabel"));
        tap("close");
        run(1);
        // With the trophy box closed, Back has no box left to close and asks to quit instead.
        Player.Back();
        run(1);
        Assert.Equal("Do you want to quit?", text("text"));
        tap("0");
        run(1);
        Assert.True(Engine.quit);
        Assert.EndsWith("quit\n", said());
    }

    [Fact]
    public void J2_SeventhCountAsksForARatingAndOkOpensTheStorePage()
    {
        toMain("ads_enabled=0", "SavedRateCount=6");
        Assert.Equal("Do you like the game? Please take a moment to rate it.", text("text"));
        tap("1");
        run(1);
        Assert.Contains("url: http://play.google.com/store/apps/details?id=com.obmenia.cuthalf", said());
        Assert.Equal(1, PlayerPrefs.GetInt("SavedRatedGame"));
    }

    [Fact]
    public void J3_SoundChoicesMuteAndSurviveARestart()
    {
        toMain();
        tap("optionsButton");
        run(1);
        tap("SFXToggle");
        tap("musicToggle");
        tap("close");
        run(1);
        // Drops what was printed so far, so the check after the restart sees only the restart's
        // own lines.
        said();
        restart();
        run(6);
        // Both sounds were muted before the restart, so a fresh start plays nothing.
        Assert.DoesNotContain("sound:", said());
        Assert.True(tk2dUIAudioManager.Instance.IsSFXMuted());
        Assert.True(tk2dUIAudioManager.Instance.IsMusicMuted());
        tap("optionsButton");
        run(1);
        Assert.False(find("SFXToggle").GetComponent<tk2dUIToggleControl>().IsOn);
        tap("SFXToggle");
        tap("close");
        run(1);
        tap("optionsButton");
        run(1);
        // Unmuting sound effects alone brings the popup sound back.
        Assert.Contains("sound: popup", said());
    }

    [Fact]
    public void J9_BackClosesTheNewestBoxBeforeAskingToQuit()
    {
        toMain();
        tap("optionsButton");
        run(1);
        Player.Back();
        run(1);
        Assert.Null(find("OptionsMenu(Clone)"));
        Player.Back();
        run(1);
        Assert.Equal("Do you want to quit?", text("text"));
        Player.Back();
        run(1);
        Assert.Null(find("MessageBox(Clone)"));
        Assert.False(Engine.quit);
    }

    [Fact]
    public void ButtonsLookPressedWhileDownAndGameOverReachesTheScoreServer()
    {
        toMain("ads_enabled=0", "SavedRateCount=6");
        Transform content = find("1").transform.Find("Content");
        Vector3 rest = content.localPosition, down = rest;
        // Tap raises down and up in the same call, so the pressed pose is caught from inside the
        // OnDown handler.
        find("1").GetComponent<tk2dUIItem>().OnDown += () => down = content.localPosition;
        tap("1");
        Assert.True(down.y < rest.y);
        Assert.Equal(rest, content.localPosition);
        run(1);
        tk2dSprite play = find("playButton").GetComponent<tk2dSprite>();
        string pressed = null;
        play.GetComponent<tk2dUIItem>().OnDown += () => pressed = play.spriteName;
        tap("playButton");
        Assert.Equal("playButton_down", pressed);
        Assert.Equal("playButton", play.spriteName);
        run(1);
        tap("close");
        // Runs past the 20-second clock. With no extra time left, continue opens the store, and
        // closing the store leads on to game over.
        run(25);
        tap("continue");
        run(1);
        tap("close");
        run(8);
        said();
        tap("leaderboards");
        Assert.Contains("score server: leaderboard", said());
    }

    [Fact]
    public void J4_ARoundCutsTheShapeScoresItAndBringsTheNextWave()
    {
        toMain();
        tap("playButton");
        run(1);
        Assert.Contains("scene: ingame", said());
        tap("close");
        run(1);
        Assert.Equal("3", text("label"));
        run(3.5f);
        GameController game = the<GameController>();
        Assert.Equal(1, game.getWaveCount());
        float time = the<Timer>().getTime();
        Assert.True(time < 20);

        // The first two swipes leave the wave unfinished; only the swipe down the middle, from 300
        // to 660, scores a perfect cut.
        Player.Swipe(320, 300, 320, 500);
        Player.Swipe(100, 300, 100, 700);
        Assert.Null(find("WaveComplete(Clone)"));
        Player.Swipe(320, 300, 320, 660);
        run(0.1f);
        Assert.Equal(100, game.getTotalPoints());
        Assert.Equal("perfect", text("statusText(Clone)"));
        Assert.Equal("+100", text("pointsLabel"));
        Assert.Equal("+5", text("timeLabel"));
        Assert.Contains(find("pan").GetComponentsInChildren<MeshRenderer>(), r => r.sharedMaterial.name == "edge_material");
        Assert.Contains(find("pan").GetComponentsInChildren<MeshRenderer>(), r => r.sharedMaterial.name == "edge_outside_material");
        Assert.Equal(100, percentages());
        run(4);
        Assert.Equal(2, game.getWaveCount());
        Assert.Equal("2", text("waveCountLabel"));
        // The second shape: a square with a smaller one on top.
        Assert.Equal(2, find("pan").GetComponentsInChildren<SpriteMesh>().Length);
        // A flick, released in the frame after the press, cuts along the line from press to release.
        Input.SetTouch(new Vector3(320, 300, 0), true);
        Engine.Frame();
        Input.SetTouch(new Vector3(320, 700, 0), false);
        Engine.Frame();
        Assert.Equal("perfect", text("statusText(Clone)"));

        // After a round has been played, a new start skips the tutorial and goes straight to the
        // countdown.
        restart();
        run(6);
        tap("playButton");
        run(1);
        Assert.Null(find("TutorialMessage(Clone)"));
        Assert.NotNull(find("Countdown(Clone)"));
    }

    [Fact]
    public void J5_PauseStopsTheClockAndItsButtonsResumeRestartOrLeave()
    {
        toRound();
        Timer timer = the<Timer>();
        tap("pauseButton");
        run(1);
        float time = timer.getTime();
        run(1);
        Assert.Equal(time, timer.getTime());
        tap("play");
        // After resuming, the clock holds for two more seconds before it runs down again.
        run(2);
        Assert.Equal(time, timer.getTime());
        run(2);
        Assert.True(timer.getTime() < time);

        Player.Swipe(320, 300, 320, 660);
        run(4);
        Assert.Equal(2, the<GameController>().getWaveCount());
        // Back during a round opens the pause menu, whose options, store and restart buttons are
        // checked next.
        Player.Back();
        run(1);
        tap("options");
        run(1);
        Assert.NotNull(find("OptionsMenu(Clone)"));
        tap("close");
        run(1);
        tap("store");
        run(1);
        Assert.NotNull(find("StoreMenu(Clone)"));
        tap("close");
        run(1);
        tap("restart");
        run(2);
        Assert.Equal(1, the<GameController>().getWaveCount());
        // Restart sets the wave back to 1 and the clock back to its full 20 seconds.
        Assert.Equal(20, timer.getTime());
        Assert.NotNull(find("Countdown(Clone)"));
        Player.Back();
        run(1);
        tap("home");
        run(1);
        Assert.Contains("scene: main", said());
    }

    [Fact]
    public void J6_TimeOutOffersExtraTimeThatCostsMoreEachTime()
    {
        toRound("continue_count=3");
        run(20);
        // The cost doubles with each continue: 1, 2, then 4. With 3 continues, the first takes 3
        // to 2 and the second takes 2 to 0. At the third, 4 is more than is left, so the store
        // opens.
        Assert.Equal("1", text("costLabel"));
        Assert.Equal("3", text("continueLabel"));
        tap("continue");
        run(1);
        Assert.Equal(2, ContinueManager.getInstance().getContinueCount());
        Assert.Contains("sound: extra_time", said());
        run(3);
        Assert.True(the<Timer>().getTime() > 9);
        run(10);
        Assert.Equal("2", text("costLabel"));
        tap("continue");
        run(1);
        Assert.Equal(0, ContinueManager.getInstance().getContinueCount());
        run(14);
        Assert.Equal("4", text("costLabel"));
        tap("continue");
        run(1);
        Assert.NotNull(find("StoreMenu(Clone)"));
        run(3);
        // While the store is open, game over waits; it shows only once the store is closed.
        Assert.Null(find("GameOverMenu(Clone)"));
        tap("close");
        run(3);
        Assert.NotNull(find("GameOverMenu(Clone)"));
    }

    [Fact]
    public void J7_GameOverCountsTheScoreRaisesTheLevelAndShowsTheTrophy()
    {
        toMain("SavedCurrentXP=8950", "saved_hiscore=200");
        tap("achievementsButton");
        said();
        tap("playButton");
        run(1);
        tap("close");
        run(4.5f);
        Player.Swipe(320, 300, 320, 660);
        run(30);
        Assert.Contains("ad: interstitial", said());
        Assert.Equal("best: 200", text("hiscoreLabel"));
        // In the first seconds of game over, home takes no tap, so the main scene is not loaded.
        Assert.False(Player.Tap("home"));
        run(3);
        Assert.DoesNotContain("scene: main", said());
        Assert.Equal("You made your first cuts!", text("textLabel"));
        Assert.Equal(1, LevelManager.getInstance().getLevel());
        tap("close");
        run(3);
        GameController game = the<GameController>();
        // Worked example: 25.4 s, 2 waves and 100 points give 25*10 + 2*100 + 100 = 550.
        int score = Mathf.FloorToInt(game.getTotalTime()) * 10 + game.getWaveCount() * 100 + game.getTotalPoints();
        Assert.True(score > 500);
        Assert.Equal(score.ToString(), text("scoreLabel"));
        Assert.Equal(score, ScoreKeeper.getInstance().getHiscore());
        Assert.True(find("newBest").activeSelf);
        Assert.Equal("1", text("levelLabel"));
        Assert.Equal("0", text("continueLabel"));
        // The progress bar matches the level progress to two decimal places.
        Assert.Equal(LevelManager.getInstance().getLevelProgress(), the<ProgressBar>().getValue(), 2);
        Assert.Equal(100, ScoreManager.getInstance().getAchievementProgression("ACHIEVEMENT_ID_1"));
        tap("restart");
        run(1);
        Assert.Null(find("GameOverMenu(Clone)"));
    }

    [Fact]
    public void J8_StoreSellsTimePacksOnlyWhenTheStoreSaysPaid()
    {
        toRound("continue_count=2");
        tap("pauseButton");
        run(1);
        tap("store");
        run(1);
        Assert.Equal(new[] { "4", "16", "40" }, new[] { "time_1", "time_2", "time_3" }.Select(n => find(n).GetComponent<InappButton>()._countLabel.text));
        Assert.Equal("n/a", find("time_1").GetComponent<InappButton>()._priceLabel.text);
        tap("time_2");
        Assert.Equal("Please wait...", text("text"));
        run(2);
        Assert.Equal("The purchase could not be completed.", text("text"));
        Assert.Equal(2, ContinueManager.getInstance().getContinueCount());
        Player.Back();
        run(1);

        Application.internetReachability = NetworkReachability.NotReachable;
        tap("time_1");
        run(2);
        Assert.Equal("No internet connection.", text("text"));
        Player.Back();
        run(1);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        com.quarilia.framework.InAppBillingV3.answerPaid(true);
        tap("time_2");
        run(2);
        Assert.Equal("Thank you! Your purchase was successful.", text("text"));
        // A paid time_2 adds its 16 continues to the 2 held: 2 + 16 = 18.
        Assert.Equal(18, ContinueManager.getInstance().getContinueCount());
        Player.Back();
        run(1);
        // The first Back closes the thank-you box and the second closes the store.
        Player.Back();
        run(1);
        Assert.Null(find("StoreMenu(Clone)"));
        said();
        restart();
        run(6);
        // After a purchase, the restart shows no interstitial ad.
        Assert.DoesNotContain("ad: interstitial", said());
    }
}
