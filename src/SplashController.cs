/*
 * Drives the splash logo: it fades in, stays for _displayTime, fades out, then fades the screen
 * into the main scene. Awake starts the fades and the logo sound. Start sets portrait mode and
 * loads the language data. The first Update runs the score and ad setup once. When the fade-out
 * ends, lateInit connects the store before the scene change begins.
 */
using UnityEngine;

public class SplashController : MonoBehaviour 
{
    bool mCalledEarlyInit;

    public float _displayTime = 3.0f;
    public float _fadeInTime = 0.5f;
    public float _fadeOutTime = 0.5f;

    public AudioClip _logoSound;

    void Start() 
    {
        // Make the application run in portrait mode
        Screen.orientation = ScreenOrientation.Portrait;

        LanguageManager.getInstance().init();

        mCalledEarlyInit = false;
    }

    void Awake() 
    {
        tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();

        // The renderer's material is what iTween fades, so the sprite color is copied from it here
        // and on every tween step in onUpdate.
        GetComponent<Renderer>().material.color = new Color(1,1,1,0);
        sprite.color = GetComponent<Renderer>().material.color;

        iTween.FadeTo(gameObject, iTween.Hash("alpha", 1.0f, "time", _fadeInTime, "onupdate", "onUpdate"));
        // The fade-out is queued at once but waits _displayTime seconds before it starts.
        iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "delay", _displayTime, "time", _fadeOutTime, "oncomplete", "onFadeOut", "onupdate", "onUpdate"));

        tk2dUIAudioManager.Instance.PlayOneShot(_logoSound);
    }

    void Update()
    {
        // The flag makes the setup run only on the first frame after Start.
        if(!mCalledEarlyInit)
        {
            earlyInit();
            mCalledEarlyInit = true;
        }
    }

    void onUpdate() {
        tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
        sprite.color = GetComponent<Renderer>().material.color;
    }

    void onFadeOut() 
    {
        lateInit();
        
        // Fade to next scene
        GameObject trans = new GameObject ("TransitionFadeEffect");
        SceneFadeTransition sceneFader = trans.AddComponent<SceneFadeTransition>();
        sceneFader.LevelToLoad = "main";
    }

    /// <summary>
    /// ScoreManager is set up before ScoreKeeper, which subscribes to its loaded-score and
    /// achievement events, and ads are set up before the interstitials are cached.
    /// </summary>
    void earlyInit() {
        // Connect to score server/social platform (before popup ad)
        ScoreManager.getInstance().init();
        // Get hiscore
        ScoreKeeper.getInstance().init();

        // Init ads feature (before popup ad)
        AdsManager.getInstance().init();
        // Cache main menu ad
        AdsManager.getInstance().cacheMainMenuInterstitial();
        // Cache ingame interstitial ads
        AdsManager.getInstance().cacheIngameInterstitial();
    }

    void lateInit() {
        // Connect to the in-app store
        ProductsManager.getInstance().init();

        ScoreManager scoreMgr = ScoreManager.getInstance();
        if(scoreMgr.loggedInScoreServer()) scoreMgr.loginScoreServer();
    }
}
