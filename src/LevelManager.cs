/*
 * A lazily created singleton holds the player's XP and level, loaded from PlayerPrefs at creation
 * and saved on each addPoints. Its 25 levels each have a cumulative XP threshold. Progress is the
 * fraction of the way between the previous and the current threshold.
 */
using UnityEngine;

public class LevelManager
{
	private struct LevelInfo
	{
		public int neededXP;
		public bool hasTrophy;
	};

	private LevelInfo[] mLevels;
	private int mCurrentLevel;
	private int mCurrentXP;

	// singleton
	private static LevelManager mInstance = null;

	private LevelManager ()
	{
		mCurrentXP = PlayerPrefs.GetInt ("SavedCurrentXP", 0);
		mCurrentLevel = PlayerPrefs.GetInt ("SavedCurrentLevel", 0);

		init ();
	}

	private void init ()
	{
		mLevels = new LevelInfo[25];

		for (int i = 0; i < mLevels.Length; ++i) {
			// magic
			mLevels [i].neededXP = Mathf.FloorToInt (Mathf.Ceil (Mathf.Pow (i + 1, 1.5f)) * 9000f);
			// Trophies go to level 1 and every fifth level, so 1, 5, 10, 15, 20 and 25 have one.
			mLevels [i].hasTrophy = i == 0 || (i + 1) % 5 == 0;
		}
	}

	public static LevelManager getInstance ()
	{
		if (mInstance == null) {
			mInstance = new LevelManager ();
		}
		return mInstance;
	}

	public void addPoints (int points)
	{
		mCurrentXP += points;

		// A large gain can pass several thresholds in one call. Only XP strictly above a threshold
		// counts, and the level stops at the level count.
		while (mCurrentLevel < mLevels.Length && mCurrentXP > mLevels [mCurrentLevel].neededXP) {
			++mCurrentLevel;
		}

		PlayerPrefs.SetInt ("SavedCurrentXP", mCurrentXP);
		PlayerPrefs.SetInt ("SavedCurrentLevel", mCurrentLevel);
		PlayerPrefs.Save ();
	}

	public int getLevelsCount ()
	{
		return mLevels.Length;
	}

	public int getLevel ()
	{
		return mCurrentLevel;
	}

	public float getLevelProgress ()
	{
		if (mCurrentLevel >= mLevels.Length)
			return 0f;
		int maxXP = mLevels [mCurrentLevel].neededXP;
		int minXP = 0;
		if (mCurrentLevel > 0)
			minXP = mLevels [mCurrentLevel - 1].neededXP;

		// Example: level 1 with 18000 XP gives (18000 - 9000) / (27000 - 9000) = 0.5.
		return (mCurrentXP - minXP) / (float)(maxXP - minXP);
	}

	public bool isTrophyLevel (int level)
	{
		return level > 0 && level <= mLevels.Length && mLevels [level - 1].hasTrophy;
	}

	public int getTrophyIndex (int level)
	{
		if (!isTrophyLevel (level))
			return -1;

		// A zero-based position among the trophy levels. Example: level 10 counts trophies at 1, 5
		// and 10, giving 2.
		int index = -1;
		for (int i = 0; i < level; ++i) {
			if (mLevels [i].hasTrophy)
				++index;
		}
		return index;
	}
}
