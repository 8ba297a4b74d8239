/*
 * Runs the game-over screen. Start reads time, points and waves from the GameController, computes
 * the total score, hands it to ScoreKeeper and adds the points as XP to LevelManager. After the
 * enter animation, Update drives a state machine that counts time, waves and points up one after
 * another, each over a capped duration with a pause and a looping sound. It then fills the XP bar
 * toward the new progress, stepping through level ups and pausing for trophy messages. Buttons and
 * the back action stay inactive until counting reaches DoneCounting.
 */
using UnityEngine;

public class GameOverController : MenuController
{
	public AudioClip _audioLevelUp;
	public AudioClip _audioPoints;
	private AudioSource mSndPoints;

	public tk2dTextMesh _scoreLabel, _hiscoreLabel, _timeLabel, _wavesLabel, _pointsLabel, _levelLabel, _continueLabel;
	public ProgressBar _progressBar;
	public GameObject _newBest;

	public int _scorePerSecond, _scorePerPoint, _scorePerWave, _countPerSecond;
	public float _maxSecondsPerItem, _waitTimeBetweenItems, _progressBarSpeed;

	public GameObject _xpParticles, _levelUpParticles;

	// score
	private int mTime, mPoints, mWaves, mTotalScore, mPrevHiscore;

	// counting state variables
	private enum ScoreState
	{
		Entering,
		CountTime,
		CountWaves,
		CountPoints,
		CountLevel,
		ShowingTrophy,
		DoneCounting
	}

	private ScoreState mScoreState;
	private float mCurrentTotalTime, mCurrentTime;
	private int mCurrentScore;
	private int mCurrentLevel;
	private float mWaitTimeLeft;
	private ParticleSystem mXPParticles;

	// Use this for initialization
	private void Start ()
	{
		base.Start ();

		mShouldRestart = true;

		mSndPoints = tk2dUIAudioManager.Instance.CreateLoopedSource (_audioPoints);
		_newBest.SetActive (false);

		// get score, could be a little tricky after other modification on the scene
		GameController gc = FindObjectOfType (typeof(GameController)) as GameController;
		mTime = Mathf.FloorToInt (gc.getTotalTime ());
		mPoints = gc.getTotalPoints ();
		mWaves = gc.getWaveCount ();
		// Example: 90 s at 10 per second, 5 waves at 100 each and 2000 points at 1 each give 900 +
		// 500 + 2000 = 3400.
		mTotalScore = mTime * _scorePerSecond + mPoints * _scorePerPoint + mWaves * _scorePerWave;

		// Read before onGameOver records the new score, so the "new best" check in setScore
		// compares against the hiscore from before this game.
		mPrevHiscore = ScoreKeeper.getInstance ().getHiscore ();

		string hiscoreText = LanguageManager.getInstance ().getText ("hiscore_label");
		setLabelText (_hiscoreLabel, string.Format (hiscoreText, Utils.AddDividers (mPrevHiscore.ToString ())));
		ScoreKeeper.getInstance ().onGameOver (mTotalScore);

		setScore (0);
		setTime (0);
		setLabelText (_wavesLabel, ": 0");
		setLabelText (_pointsLabel, ": 0");

		LevelManager level = LevelManager.getInstance ();
		mCurrentLevel = level.getLevel ();
		_levelLabel.text = mCurrentLevel.ToString ();
		_levelLabel.Commit ();

		// The bar shows the progress from before this game's points are added, so the CountLevel
		// animation starts from the old value while LevelManager already holds the new level and
		// XP.
		_progressBar.setValue (level.getLevelProgress ());
		level.addPoints (mPoints);

		mScoreState = ScoreState.Entering;

		// Filled once now and then again on each change event; the handler is removed in
		// OnDestroy.
		onContinueCountChanged ();
		ContinueManager.getInstance ().OnContinueCountChanged += onContinueCountChanged;

		AdsManager.getInstance ().showIngameInterstitial ();
		// Re-enabled only when the CountLevel state reaches DoneCounting.
		setButtonsEnabled (false);
	}

	protected override void OnDestroy ()
	{
		ContinueManager.getInstance ().OnContinueCountChanged -= onContinueCountChanged;
		tk2dUIAudioManager.Instance.DestroyLoopedSource (mSndPoints);
		base.OnDestroy ();
	}

	protected override void onEnterAnimationComplete ()
	{
		mScoreState = ScoreState.CountTime;
		// Sets up the first counted item; mCurrentScore is the score already shown, which each
		// later item counts up from.
		setCurrentValues (mTime, mTime * _scorePerSecond);
		mCurrentScore = 0;
	}

	// Update is called once per frame
	private void Update ()
	{
		// While the pause between items runs, nothing counts and mCurrentTime does not advance.
		if (mWaitTimeLeft > 0f) {
			mWaitTimeLeft -= Time.deltaTime;
		} else {
			switch (mScoreState) {
			case ScoreState.CountTime:
			case ScoreState.CountWaves:
			case ScoreState.CountPoints:
				// Started again on any frame it is not playing, and stopped when each item
				// finishes, so the pause between items is silent.
				if (!mSndPoints.isPlaying) {
					mSndPoints.Play ();
				}
				break;
			}

			mCurrentTime += Time.deltaTime;
			// cf is the fraction of the current item shown, from 0 to 1. With a zero duration it
			// stays 0, but the item still finishes on that frame because mCurrentTime >= 0.
			float cf = mCurrentTotalTime == 0f ? 0f : Mathf.Min (1.0f, mCurrentTime / mCurrentTotalTime);

			switch (mScoreState) {
			case ScoreState.Entering:
				// wait for animation
				break;
			case ScoreState.CountTime:
				// Example: with mTime 90 and cf 0.5 the label shows 45 seconds.
				setTime (Mathf.FloorToInt (Mathf.Lerp (0, mTime, cf)));
				setScore (Mathf.FloorToInt (Mathf.Lerp (mCurrentScore, mCurrentScore + mTime * _scorePerSecond, cf)));

				if (mCurrentTime >= mCurrentTotalTime) {
					mScoreState = ScoreState.CountWaves;
					mSndPoints.Stop ();

					setCurrentValues (mWaves, mWaves * _scorePerWave);
					// The finished item's score is added to the base, so the next item's lerp
					// starts where this one ended.
					mCurrentScore += mTime * _scorePerSecond;
					mWaitTimeLeft = _waitTimeBetweenItems;
				}
				break;
			case ScoreState.CountWaves:
				setLabelText (_wavesLabel, ": " + Mathf.FloorToInt (Mathf.Lerp (0, mWaves, cf)));
				setScore (Mathf.FloorToInt (Mathf.Lerp (mCurrentScore, mCurrentScore + mWaves * _scorePerWave, cf)));

				if (mCurrentTime >= mCurrentTotalTime) {
					mScoreState = ScoreState.CountPoints;
					mSndPoints.Stop ();

					setCurrentValues (mPoints, mPoints * _scorePerPoint);
					mCurrentScore += mWaves * _scorePerWave;
					mWaitTimeLeft = _waitTimeBetweenItems;
				}
				break;
			case ScoreState.CountPoints:
				setLabelText (_pointsLabel, ": " + Utils.AddDividers (Mathf.FloorToInt (Mathf.Lerp (0, mPoints, cf)).ToString ()));
				setScore (Mathf.FloorToInt (Mathf.Lerp (mCurrentScore, mCurrentScore + mPoints * _scorePerPoint, cf)));

				if (mCurrentTime >= mCurrentTotalTime) {
					mScoreState = ScoreState.CountLevel;
					mSndPoints.Stop ();

					GameObject xp = Instantiate (_xpParticles) as GameObject;
					mXPParticles = xp.GetComponent<ParticleSystem> ();
					mXPParticles.transform.parent = _progressBar.transform;
					Vector3 pos = _progressBar.transform.position;
					// Places the XP particles at the left end of the bar and slightly nearer the
					// camera in z.
					pos.x -= _progressBar.getBarSize () * 0.5f;
					pos.z -= 0.2f;
					mXPParticles.transform.position = pos;
				}
				break;
			case ScoreState.CountLevel:
				LevelManager levelManager = LevelManager.getInstance ();
				int levelNow = levelManager.getLevel ();
				float levelProgress = levelManager.getLevelProgress ();

				// While a level up is still to be shown, the target is a full bar rather than the
				// new level's progress.
				if (mCurrentLevel < levelNow) {
					levelProgress = 1f;
				}

				// progress
				float curValue = Mathf.Min (_progressBar.getValue () + _progressBarSpeed * Time.deltaTime, levelProgress);
				// level up
				if (mCurrentLevel < levelNow && curValue >= 1f) {
					_progressBar.setValue (0f);
					++mCurrentLevel;
					_levelLabel.text = mCurrentLevel.ToString ();
					_levelLabel.Commit ();

					GameObject levelUpParticles = Instantiate (_levelUpParticles) as GameObject;
					levelUpParticles.transform.parent = _progressBar.transform;
					levelUpParticles.transform.position = mXPParticles.transform.position + new Vector3 (0f, 0f, 0.3f);

					tk2dUIAudioManager.Instance.PlayOneShot (_audioLevelUp);

					// show level message
					if (levelManager.isTrophyLevel (mCurrentLevel)) {
						GameObject messageObj = Instantiate (Resources.Load ("TrophyMessage")) as GameObject;
						TrophyMessage message = messageObj.GetComponent<TrophyMessage> ();
						message.setLevel (mCurrentLevel);
						message.setInitialDelay (0.75f);
						message.OnExit += onTrophyMessageClosed;
						mScoreState = ScoreState.ShowingTrophy;

						ParticleSystem.EmissionModule emission = mXPParticles.emission;
						emission.enabled = false;

						// platform achievement
						ScoreKeeper.getInstance ().onTrophyUnlocked ();
					}
				} else {
					_progressBar.setValue (curValue);
				}

				curValue = _progressBar.getValue ();
				float barSize = _progressBar.getBarSize ();
				Vector3 newPos = _progressBar.transform.position;
				// The particles follow the bar's fill tip. Example: center x 0, bar size 200,
				// value 0.25 gives -100 + 50 = -50.
				newPos.x = newPos.x - barSize * 0.5f + barSize * curValue;
				newPos.z -= 0.2f;
				mXPParticles.transform.position = newPos;

				// Counting ends once the shown level has caught up and the bar is within 0.01 of
				// the real progress.
				if (mCurrentLevel >= levelNow && curValue >= levelManager.getLevelProgress () - 0.01f) {
					mScoreState = ScoreState.DoneCounting;
					ParticleSystem.EmissionModule doneEmission = mXPParticles.emission;
					doneEmission.enabled = false;
					setButtonsEnabled (true);
				}

				break;
			case ScoreState.ShowingTrophy:
			case ScoreState.DoneCounting:
				break;
			}
		}
	}

	private void onTrophyMessageClosed ()
	{
		// Resumes the bar animation paused by the trophy message and turns XP emission back on.
		mScoreState = ScoreState.CountLevel;
		ParticleSystem.EmissionModule emission = mXPParticles.emission;
		emission.enabled = true;
	}

	private void setCurrentValues (int value, int score)
	{
		// Duration is the larger of value and score divided by _countPerSecond, capped at
		// _maxSecondsPerItem. Example: 5 waves worth 500 at 100 per second gives max(0.05, 5) = 5
		// s, or 3 s if the cap is 3.
		mCurrentTotalTime = Mathf.Min (_maxSecondsPerItem, Mathf.Max (value / (float)_countPerSecond, score / (float)_countPerSecond));
		mCurrentTime = 0f;
	}

	private void setScore (int value)
	{
		setLabelText (_scoreLabel, Utils.AddDividers (value.ToString ()));

		// The badge appears only when an earlier hiscore exists and is beaten, and only once,
		// shrinking from 4x to normal size over 0.5 s.
		if (mPrevHiscore > 0 && value > mPrevHiscore && !_newBest.activeSelf) {
			_newBest.SetActive (true);
			_newBest.transform.localScale = new Vector3 (4f, 4f, 1f);
			iTween.ScaleTo (_newBest, iTween.Hash ("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));
		}
	}

	private void setTime (int seconds)
	{
		// Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
		int hours = seconds / 3600;
		int minutes = (seconds / 60) % 60;
		seconds %= 60;

		setLabelText (_timeLabel, ": " + hours.ToString ().PadLeft (2, '0') + ":" + minutes.ToString ().PadLeft (2, '0') + ":" + seconds.ToString ().PadLeft (2, '0'));
	}

	private void setLabelText (tk2dTextMesh label, string text)
	{
		label.text = text;
		label.Commit ();
	}

	protected override void OnBackPressed ()
	{
		// Back is ignored until the count animation has finished.
		if (mScoreState == ScoreState.DoneCounting) {
			leave ();
		}
	}

	private void setButtonsEnabled (bool enable)
	{
		// Switches every tk2dUIItem under this object, so all menu buttons change together.
		tk2dUIItem[] buttons = GetComponentsInChildren<tk2dUIItem> ();
		foreach (tk2dUIItem button in buttons) {
			button.enabled = enable;
		}
	}

	private void onContinueCountChanged ()
	{
		_continueLabel.text = ContinueManager.getInstance ().getContinueCount ().ToString ();
		_continueLabel.Commit ();
	}
}
