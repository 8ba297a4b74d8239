using UnityEngine;

/*
	Container and access point for all information regarding
	the player's score and rank.
*/

public class ScoreKeeper
{
    static ScoreKeeper mInstance = null;

    int mHiscore;
    string[] mAchievementIds;

    ScoreKeeper()
    {
        mHiscore = 0;
    }

    public static ScoreKeeper getInstance()
    {
        if (mInstance == null) {
            mInstance = new ScoreKeeper();
        }
        return mInstance;
    }

    public void init()
    {
        // Set all google play achievements id
        initAchievementIds();

        // Load the hiscore from storage
        mHiscore = PlayerPrefs.GetInt("saved_hiscore", 0);

        // Synchronize hiscore at score server login
        ScoreManager scoreMgr = ScoreManager.getInstance();
        scoreMgr.OnScoreLoaded += onScoreLoaded;
        scoreMgr.OnAchievementsLoaded += onAchievementsLoaded;
    }

    void initAchievementIds ()
    {
        mAchievementIds = new string[6];

        //Extreme Cutter!
        mAchievementIds[0] = "ACHIEVEMENT_ID_1";
        //Cutting With An Axe
        mAchievementIds[1] = "ACHIEVEMENT_ID_2";
        //Obsession 
        mAchievementIds[2] = "ACHIEVEMENT_ID_3";
        //Speed Razor
        mAchievementIds[3] = "ACHIEVEMENT_ID_4";
        //The Scarf
        mAchievementIds[4] = "ACHIEVEMENT_ID_5";
        //Just Cutting
        mAchievementIds[5] = "ACHIEVEMENT_ID_6";
    }

    public void onGameOver(int score)
    {
        // Lower scores still submit the stored best, so the server always receives the best known
        // value.
        if(score > mHiscore)
        {
            setHiscore(score);
        }

        ScoreManager.getInstance().submitScore(mHiscore);
    }

    public int getHiscore()
    {
        return mHiscore;
    }

    void onScoreLoaded()
    {
        ScoreManager mgr = ScoreManager.getInstance();
        int score = mgr.getScore();

        // Keeps local and server in step: a higher server score is adopted locally, and a higher
        // local score is pushed to the server.
        if(score > mHiscore)
        {
            setHiscore(score);
        } 
        else if(score < mHiscore)
        {
            mgr.submitScore(mHiscore);
        }
    }

    void onAchievementsLoaded()
    {
        synchronizeAchievements();
    }

    void synchronizeAchievements()
    {
        LevelManager manager = LevelManager.getInstance();
        ScoreManager scoreMgr = ScoreManager.getInstance();

        // Get the level count
        int levelCount = manager.getLevelsCount();

        int unlockedTrophies = 0;

        for(int i=0;i<levelCount;i++)
        {
            // If this is a trophy level..
            if(manager.isTrophyLevel(i+1))
            {
                // .. and the current level is unlocked, set the achievement progress to 100%
                if(manager.getLevel() > i)
                {
                    // IDs are not sorted by game order
                    string id = mAchievementIds[unlockedTrophies];

                    // Only raises progress, avoiding resubmits for achievements already complete.
                    if(scoreMgr.getAchievementProgression(id) < 100)
                    {
                        scoreMgr.setAchievementProgression(id, 100, false);
                    }
                }
                // Counted even for locked levels, so later trophies keep their fixed index.
                ++unlockedTrophies;
            }
        }
    }

    public void onTrophyUnlocked()
    {
        synchronizeAchievements();
    }

    void setHiscore(int score)
    {
        mHiscore = score;

        // Save the hiscore to storage
        PlayerPrefs.SetInt("saved_hiscore", score);
        PlayerPrefs.Save();
    }
}
