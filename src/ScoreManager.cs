/*
 * Keeps a local copy of the player's leaderboard score and achievement progress through Unity's
 * Social API, in one lazily created shared instance. A successful sign-in stores a flag in
 * PlayerPrefs and then starts loading the score and the achievements; each load raises its event
 * when its callback returns. Reports need an authenticated user, and the kept values change only
 * when a report succeeds. The show methods sign in first when needed and open the UI only after
 * that sign-in succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

/// <summary>
/// Signs in to the score server and keeps the player's leaderboard score and achievement progress.
/// </summary>
public class ScoreManager
{
    const string LEADERBOARD_ID = "LEADERBOARD_ID";
    const string SAVED_LOGGED_IN = "score_server_logged_in";

    static ScoreManager mInstance = null;

    int mScore;
    Dictionary<string, double> mAchievements;

    public event System.Action OnScoreLoaded;
    public event System.Action OnAchievementsLoaded;

    ScoreManager()
    {
        init();
    }

    public static ScoreManager getInstance()
    {
        if (mInstance == null) {
            mInstance = new ScoreManager();
        }
        return mInstance;
    }

    public void init()
    {
        // Calling this again drops any loaded score and progress until the next load.
        mScore = 0;
        mAchievements = new Dictionary<string, double>();
    }

    // True when a sign-in succeeded on an earlier run
    public bool loggedInScoreServer()
    {
        return PlayerPrefs.GetInt(SAVED_LOGGED_IN, 0) == 1;
    }

    public void loginScoreServer()
    {
        loginScoreServer(null);
    }

    void loginScoreServer(System.Action onLoggedIn)
    {
        Social.localUser.Authenticate(success => {
            // A failed sign-in leaves the saved flag untouched, loads nothing and skips
            // onLoggedIn.
            if (!success)
                return;

            PlayerPrefs.SetInt(SAVED_LOGGED_IN, 1);
            PlayerPrefs.Save();

            loadScore();
            loadAchievements();

            // onLoggedIn runs right after the loads start, not after they finish.
            if (onLoggedIn != null)
                onLoggedIn();
        });
    }

    void loadScore()
    {
        Social.LoadScores(LEADERBOARD_ID, scores => {
            foreach (IScore score in scores) {
                // Only the local user's entry sets mScore; if there is none, the old value stays,
                // and the event still fires.
                if (score.userID == Social.localUser.id)
                    mScore = (int)score.value;
            }

            if (OnScoreLoaded != null)
                OnScoreLoaded();
        });
    }

    void loadAchievements()
    {
        Social.LoadAchievements(achievements => {
            foreach (IAchievement achievement in achievements)
                mAchievements[achievement.id] = achievement.percentCompleted;

            if (OnAchievementsLoaded != null)
                OnAchievementsLoaded();
        });
    }

    public int getScore()
    {
        return mScore;
    }

    public void submitScore(int score)
    {
        if (!Social.localUser.authenticated)
            return;

        Social.ReportScore(score, LEADERBOARD_ID, success => {
            if (success)
                mScore = score;
        });
    }

    // 0 when the achievement is unknown
    public double getAchievementProgression(string id)
    {
        double progress;
        if (mAchievements.TryGetValue(id, out progress))
            return progress;
        return 0;
    }

    // When incremental, progress is added to the kept progress
    public void setAchievementProgression(string id, double progress, bool incremental)
    {
        if (!Social.localUser.authenticated)
            return;

        if (incremental)
            progress += getAchievementProgression(id);

        Social.ReportProgress(id, progress, success => {
            if (success)
                mAchievements[id] = progress;
        });
    }

    public void showAchievements()
    {
        if (Social.localUser.authenticated)
            Social.ShowAchievementsUI();
        else
            loginScoreServer(Social.ShowAchievementsUI);
    }

    public void showLeaderboards()
    {
        if (Social.localUser.authenticated)
            Social.ShowLeaderboardUI();
        else
            loginScoreServer(Social.ShowLeaderboardUI);
    }
}
