using UnityEngine;

/*
	Base class containing methods shared by the in-game pause menu and the
    start screen menus.
*/

public class MenuController : MonoBehaviour
{
	public AudioClip _popupSound;

    // The background layer faded under the menus
    protected GameObject mFadeObject;
    // The shared name for all enter / leave animations
    string mActionName;
    // Indicates if the game has to be restarted
    protected bool mShouldRestart;

    /// <summary>
    /// Subclasses may set this before Start runs; it delays both the scale-in and the background
    /// fade-in by the same amount.
    /// </summary>
    protected float mInitialDelay = 0;

    public void Start()
    {
        // Cleared on every Start so a restart is requested only by pressing the restart button in
        // this menu instance.
        mShouldRestart = false;

        connectButtons();

        // Declare an unique animation name
        mActionName = "action_" + gameObject.GetInstanceID();
        // The menu starts at scale zero and scales up
        transform.localScale = Vector3.zero;
        // Both enter tweens share mActionName so leave() can stop them by name; without the stop,
        // the elastic scale-up would fight the scale-down.
        iTween.ScaleTo(gameObject, iTween.Hash("name", mActionName, "scale", Vector3.one, "delay", mInitialDelay, "time", 0.5f,
                                               "easetype", iTween.EaseType.easeOutElastic, "oncomplete", "onEnterAnimationComplete",
                                               "onCompleteTarget", gameObject));

        // The faded background prevents clicking on game objects in edit mode
        mFadeObject = (GameObject)Instantiate(Resources.Load("fade_layer"));
        mFadeObject.GetComponent<Renderer>().material.color = new Color(0,0,0,0);
        // Placed one unit behind the menu on z so the menu draws in front of its own dim layer.
        mFadeObject.transform.position = new Vector3(0, 0, transform.position.z + 1.0f);
        iTween.FadeTo(mFadeObject, iTween.Hash("name", mActionName, "alpha", 0.4f, "time", 0.25f, "delay", mInitialDelay));

        // evento para detecção do botão back
        BackManager.AddTarget(OnBackPressed);

        if (_popupSound != null) {
            tk2dUIAudioManager.Instance.PlayOneShot(_popupSound);
        }
    }

    protected virtual void OnDestroy()
    {
        // Must match the AddTarget in Start; a destroyed menu left registered would receive back
        // presses.
        BackManager.RemoveTarget(OnBackPressed);
    }

    protected virtual void OnBackPressed()
    {
        leave();
    }

    void connectButtons()
    {
        connectButton("options", pressedOptions);
        connectButton("home", pressedHome);
        connectButton("play", pressedPlay);
        connectButton("store", pressedStore);
        connectButton("restart", pressedRestart);
        connectButton("close", pressedClose);
        connectButton("leaderboards", pressedLeaderboards);
        connectButton("achievements", pressedAchievements);
    }

    // Helper method to connect pause buttons click events
    protected void connectButton(string buttonName, System.Action action)
    {
        // Find only searches direct children, so buttons must sit one level under the menu; absent
        // buttons are skipped, letting each menu carry only the ones it uses.
        Transform button = gameObject.transform.Find(buttonName);
        if(button != null)
        {
            tk2dUIItem buttonItem = button.GetComponent<tk2dUIItem>();
            if(buttonItem != null)
            {
                buttonItem.OnClick += action;
            }
        }
    }

	// Menu item to open the options dialog
	protected void pressedOptions()
	{
        Instantiate(Resources.Load("OptionsMenu"));
	}

	// Menu item to go back to the main menu
	protected void pressedHome()
	{
        GameObject trans = new GameObject ("TransitionFadeEffect");
		SceneFadeTransition sceneFader = trans.AddComponent<SceneFadeTransition>();
		sceneFader.LevelToLoad = "main";
	}

    // Menu item to close the pause dialog
    protected void pressedPlay()
    {
        leave();
    }

    protected void pressedStore()
    {
        Instantiate(Resources.Load("StoreMenu"));
    }

	// Menu item to restart the level
	protected void pressedRestart()
	{
        mShouldRestart = true;
        leave();
	}

    // Menu item to close the pause dialog
	protected void pressedClose()
	{
        leave();
	}

    void pressedLeaderboards()
    {
        ScoreManager.getInstance().showLeaderboards();
    }

    void pressedAchievements()
    {
        ScoreManager.getInstance().showAchievements();
    }

    // Leaves with an animation
    public void leave()
    {
        // Disable tk2d ui mouse control
        tk2dUIItem[] items = GetComponentsInChildren<tk2dUIItem>();
        // Disabled first so no button can fire again during the 0.25 s leave animation, e.g. a
        // second restart or close.
        foreach (tk2dUIItem item in items)
        {
            item.enabled = false;
        }

        // Stop started animations
        iTween.StopByName(gameObject, mActionName);
        iTween.StopByName(mFadeObject, mActionName);
        // Start the new animation chain
        iTween.ScaleTo(gameObject, Vector3.zero, 0.25f);
        // onEnd is driven by the fade tween, not the scale tween, so mFadeObject must exist until
        // the end; both last 0.25 s.
        iTween.FadeTo(mFadeObject, iTween.Hash("alpha", 0.0f, "time", 0.25f, "oncomplete", "onEnd", "onCompleteTarget", gameObject));
    }

    protected virtual void onEnterAnimationComplete()
    {
        // overridden in child classes
    }

    // To be called after the leave animation of chiols is complete
    void onEnd()
	{
        GameController game = FindObjectOfType(typeof(GameController)) as GameController;
        // Restart is skipped quietly when no GameController is in the scene, as on the start
        // screen.
        if(game != null && mShouldRestart)
        {
            // Restart the level
            game.onRestart();
        }

        // overridden in child classes
        onLeaving();

		// The fade layer is a separate root object, not a child, so it must be destroyed on its
		// own.
		Destroy(mFadeObject);
		Destroy(gameObject);	
	}

    // called when this menu is being destroyed
    protected virtual void onLeaving() {
        // overridden in child classes
    }
}
