using UnityEngine;

/// <summary>
/// Keeps the player's continue count in PlayerPrefs and tells listeners when it changes.
/// </summary>
public class ContinueManager
{
	private const string SAVED_CONTINUE_COUNT = "continue_count";

	private int mContinueCount;

	public event System.Action OnContinueCountChanged;

	// singleton
	private static ContinueManager mInstance = null;

	private ContinueManager ()
	{
		mContinueCount = PlayerPrefs.GetInt (SAVED_CONTINUE_COUNT, 0);
	}

	public static ContinueManager getInstance ()
	{
		if (mInstance == null) {
			mInstance = new ContinueManager ();
		}
		return mInstance;
	}

	public int getContinueCount ()
	{
		return mContinueCount;
	}

	// A negative count spends continues.
	public void addContinues (int count)
	{
		mContinueCount += count;

		PlayerPrefs.SetInt (SAVED_CONTINUE_COUNT, mContinueCount);
		PlayerPrefs.Save ();

		if (OnContinueCountChanged != null) {
			OnContinueCountChanged ();
		}
	}
}
