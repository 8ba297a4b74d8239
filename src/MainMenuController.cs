/*
 * Builds the main menu on Awake. It wires button handlers, fits the background to the camera,
 * drops the title in and scales buttons up. It then lays out a scrollable row of trophies from
 * LevelManager, registers the back handler, refreshes in-app prices and starts music. It shows an
 * interstitial, or a rate prompt when none is shown. Tapping an unlocked trophy opens its
 * TrophyMessage, and back asks whether to quit.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	public tk2dUIItem _playButton;
	public tk2dUIItem _moreGamesButton;
	public tk2dUIItem _facebookButton;
	public tk2dUIItem _optionsButton;
	public tk2dUIItem _achievementsButton;
	public tk2dUIItem _leaderboardsButton;
	public tk2dSprite _title;
	public tk2dTiledSprite _background;
	public tk2dUIScrollableArea _scrollableArea;
	public tk2dSlicedSprite _scrollableAreaBackground;
	public tk2dUIMask _leftMask, _rightMask;
	public GameObject _trophyItemPrefab;
	public float _scrollableAreaBorderSize = 20f;
	public tk2dUIItem _leftScrollButton, _rightScrollButton;
	public tk2dTextMesh _levelLabel;

	public AudioClip _mainMenuMusic;

	public float _arrowScrollVelocity = 50f;

	private GameObject mFadeObject;

	// Use this for initialization
	private void Awake ()
	{
		// make listeners to buttons
		_playButton.OnClick += pressedPlay;
		_moreGamesButton.OnClick += pressedMoreGames;
		_facebookButton.OnClick += pressedFacebook;
		_optionsButton.OnClick += pressedOptions;
		_achievementsButton.OnClick += pressedAchievements;
		_leaderboardsButton.OnClick += pressedLeaderboards;

		_leftScrollButton.OnClick += pressedScrollLeft;
		_rightScrollButton.OnClick += pressedScrollRight;
		
		// background fills all the space
		Rect r = Camera.main.GetComponent<tk2dCamera> ().ScreenExtents;
		_background.dimensions = new Vector2 (r.width, r.height);
		
		// title up
		Vector3 target = _title.transform.position;
		// The title starts half its height above the top edge and bounces down to 0.7 of its
		// height below it.
		target.y = r.yMax - _title.GetBounds ().size.y * 0.7f;
		Vector3 source = target;
		source.y = r.yMax + _title.GetBounds ().size.y * 0.5f;
		_title.transform.position = source;
		
		iTween.MoveTo (_title.gameObject, iTween.Hash ("position", target, "easetype", iTween.EaseType.easeOutBounce, "time", 0.5f));

		// all buttons pulse
		tk2dUIItem[] items = FindObjectsOfType (typeof(tk2dUIItem)) as tk2dUIItem[];
		foreach (tk2dUIItem item in items) {
			item.gameObject.transform.localScale = Vector3.zero;
			iTween.ScaleTo (item.gameObject, iTween.Hash ("scale", Vector3.one, "delay", Random.Range (0.1f, 0.3f), "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc));
		}

		// scroller setup
		_rightMask.size.x = _leftMask.size.x = Camera.main.GetComponent<tk2dCamera> ().ScreenExtents.width * 0.5f;
		_leftMask.Build ();
		_rightMask.Build ();
		_levelLabel.text = LevelManager.getInstance ().getLevel ().ToString ();
		_levelLabel.Commit ();

		fillTrophies ();

		// back button
		BackManager.AddTarget (OnBackPressed);

		// reload inapp prices
		ProductsManager.getInstance ().refreshInappPrices ();

		// music handling
		tk2dUIAudioManager.Instance.PlayMusic (_mainMenuMusic);

		// ads. Try rate if false, since this is the first onStart after game start
		if (!AdsManager.getInstance ().showMainMenuInterstitial ()) {
			RateLogic.rateGame ();
		}
	}

	private void OnDestroy ()
	{
		// Removes the back handler registered in Awake, so a destroyed menu is no longer called.
		BackManager.RemoveTarget (OnBackPressed);
	}

	private void fillTrophies ()
	{
		GameObject content = _scrollableArea.contentContainer;

		float trophySize = _trophyItemPrefab.GetComponent<TrophyItem> ()._trophySprite.GetBounds ().size.x;
		// The first item sits at the background's left edge plus half a trophy plus the border.
		// Example: width 600, trophy 100 and border 20 give -250 + 20 = -230.
		Vector3 startPosition = new Vector3 ((_scrollableAreaBackground.dimensions.x - trophySize) * (-0.5f) + _scrollableAreaBorderSize, 0f, 0f);
		Vector3 itemPosition = startPosition;
		Vector3 lastPosition = startPosition;

		int silhouetteCount = 0;

		LevelManager levelManager = LevelManager.getInstance ();

		for (int i = 1, levelCount = levelManager.getLevelsCount (); i <= levelCount; ++i) {
			if (!levelManager.isTrophyLevel (i))
				continue;

			GameObject itemObj = Instantiate (_trophyItemPrefab) as GameObject;
			itemObj.transform.parent = content.transform;
			itemObj.transform.localPosition = itemPosition;
			itemObj.transform.localScale = Vector3.one;

			TrophyItem item = itemObj.GetComponent<TrophyItem> ();
			// One-based, to match the trophy sprite names.
			int trophyIndex = levelManager.getTrophyIndex (i) + 1;

			// Unlocked trophies are clickable; the level number is stored in the object name so
			// pressedTrophy can read it back.
			if (levelManager.getLevel () >= i) {
				// trophy sprite
				item._trophySprite.SetSprite ("trophy_" + trophyIndex + "_mini");
				// remove badge
				item._badge.SetActive (false);
				// make listener
				tk2dUIItem listener = item.GetComponent<tk2dUIItem> ();
				listener.name = i.ToString ();
				listener.OnClickUIItem += pressedTrophy;
			} else {
				// set only 2 future trophies
				if (silhouetteCount >= 2) {
					item._levelLabel.text = "??";
				} else {
					item._levelLabel.text = i.ToString ();
					++silhouetteCount;
				}

				item._levelLabel.Commit ();
				item._trophySprite.SetSprite ("trophy_" + trophyIndex + "_sil");
				// Locked trophies get a silhouette sprite and take no input.
				item.GetComponent<tk2dUIItem> ().enabled = false;
				item.GetComponent<Collider> ().enabled = false;
			}

			lastPosition = itemPosition;
			// Items are spaced 1.3 trophy widths apart.
			itemPosition.x += trophySize * 1.3f;
		}

		// Length runs from the first to the last item, plus one trophy width and the border on
		// both sides.
		_scrollableArea.ContentLength = Mathf.Abs (lastPosition.x - startPosition.x) + trophySize + _scrollableAreaBorderSize * 2.0f;
		_scrollableArea.VisibleAreaLength = _scrollableAreaBackground.dimensions.x;
	}

	private void pressedTrophy (tk2dUIItem item)
	{
		// Reads the level stored as the item name in fillTrophies.
		int level = int.Parse (item.name);
		GameObject messageObj = Instantiate (Resources.Load ("TrophyMessage")) as GameObject;
		TrophyMessage message = messageObj.GetComponent<TrophyMessage> ();
		message.setLevel (level);
	}

	void pressedPlay ()
	{
		// The fade transition object loads the "ingame" scene.
		GameObject transitionObject = new GameObject ("TransitionFadeEffect");
		SceneFadeTransition transition = transitionObject.AddComponent<SceneFadeTransition> ();
		transition.LevelToLoad = "ingame";
	}

	void pressedMoreGames ()
	{
		// The page opens only when the internet check passes.
		if (Utils.CheckInternet ()) {
			Application.OpenURL ("http://moregames.example");
		}
	}

	void pressedFacebook ()
	{
		if (Utils.CheckInternet ()) {
			Application.OpenURL ("https://www.facebook.com/ExampleStudio");
		}
	}

	void pressedOptions ()
	{
		Instantiate (Resources.Load ("OptionsMenu"));
	}

	void pressedAchievements ()
	{
		ScoreManager.getInstance ().showAchievements ();
	}

	void pressedLeaderboards ()
	{
		ScoreManager.getInstance ().showLeaderboards ();
	}

	private void pressedScrollLeft ()
	{
		// The arrow buttons set a scroll velocity, left as negative and right as positive.
		_scrollableArea.setCurrentVelocity (-_arrowScrollVelocity);
	}

	private void pressedScrollRight ()
	{
		_scrollableArea.setCurrentVelocity (_arrowScrollVelocity);
	}

	private void OnBackPressed ()
	{
		LanguageManager lm = LanguageManager.getInstance ();
		// The box has only a yes button, which quits the application.
		MessageBox messageBox = MessageBox.Create (lm.getText ("quit_question"));
		messageBox.AddButton (lm.getText ("yes"), OnQuitPressed);
		messageBox.Show ();
	}

	private void OnQuitPressed ()
	{
		Application.Quit ();
	}
}
