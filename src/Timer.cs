/*
 * Counts a time down to zero, shows it as minutes:seconds:hundredths, and tracks how much time has
 * actually run off.
 */
using UnityEngine;

public class Timer : MonoBehaviour {
	tk2dTextMesh mText;
	float mTime;
	float mTotalTime;
	
	bool mActive = true;

	// Use this for initialization
	void Start () {
		mText = GetComponent<tk2dTextMesh>();
		updateText();
	}
	
	// Update is called once per frame
	void Update () {
		if(mActive)
        {
			float t0 = mTime;
			mTime = Mathf.Max (0, mTime - Time.deltaTime);
			updateText();
			
			// Only time actually subtracted counts: with 0.01 left and a 0.02 frame, the total
			// grows by 0.01, and time added through addTime never counts.
			mTotalTime += Mathf.Abs(mTime - t0);
		}
	}
	
	public void resetTime(float seconds)
	{
		mTime = seconds;
		updateText();
		
		mTotalTime = 0;
	}
	
	public void addTime(float seconds)
	{
		mTime += seconds;
		updateText();
	}
	
	public float getTime()
	{
		return mTime;
	}
	
	public float getTotalTime()
	{
		return mTotalTime;
	}
	
	public void setActive(bool active)
	{
		mActive = active;
	}
	
	private void updateText()
	{
		int mins = Mathf.FloorToInt(mTime / 60);
		int secs = Mathf.FloorToInt(mTime) % 60;
		// For example, 75.456 seconds shows as 01:15:45.
		int ms   = Mathf.FloorToInt((mTime - Mathf.Floor(mTime)) * 100) % 100;
	
		mText.text = mins.ToString().PadLeft(2, '0') + ":" + secs.ToString().PadLeft(2, '0') + ":" + ms.ToString().PadLeft(2, '0');
		mText.Commit();
	}
}
