using UnityEngine;

public class SceneFadeTransition : MonoBehaviour 
{
    // Name of the level to be loaded
    public string LevelToLoad;

    // Level will load when the screen is full black
    public event System.Action OnLevelLoad;

    // Background image already created on empty screen
    GameObject mFadeObject;

    public float FadeLayerZ = -90.0f;

	void Start () 
    {
		// Add this fade effect to current screen
        mFadeObject = (GameObject)Instantiate(Resources.Load("fade_layer"));
        // Starts fully transparent so the 0.25 s fade covers the current scene before the load.
        mFadeObject.GetComponent<Renderer>().material.color = new Color(1,1,1,0);
        mFadeObject.transform.position = new Vector3(0, 0, FadeLayerZ);

        // After black screen , onFadeIn is called
        iTween.FadeTo(mFadeObject, iTween.Hash("alpha", 1f, "time", 0.25f, "oncomplete", "onFadeIn", "onCompleteTarget", gameObject));
        // Both objects must survive LoadScene so the fade-out can run in the new scene.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(mFadeObject);
	}

    void onFadeIn()
    {
        // Forces full opacity in case the tween ended slightly short, so the swap is never
        // visible.
        mFadeObject.GetComponent<Renderer>().material.color = new Color(1f,1f,1f,1);

        if(OnLevelLoad != null) 
        {
            // A subscriber replaces the scene load entirely; LevelToLoad is then unused.
            OnLevelLoad();
        }
        else 
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(LevelToLoad);
        }

        // When animation is done, onFadeOut is called
        iTween.FadeTo(mFadeObject, iTween.Hash("alpha", 0f, "time", 0.25f, "oncomplete", "onFadeOut", "onCompleteTarget", gameObject));
    }

    void onFadeOut()
    {
        Destroy(mFadeObject);
        Destroy(gameObject);
    }
}
