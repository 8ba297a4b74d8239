using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI AudioManager
/// </summary>
[AddComponentMenu("2D Toolkit/UI/Core/tk2dUIAudioManager")]
public class tk2dUIAudioManager : MonoBehaviour
{
    //*----------------------*
    //*---*  Singleton   *---*
    //*----------------------*
    static private tk2dUIAudioManager instance; // ah, statics...
    
    private AudioSource audioSrc;
    
    // Separate source for music (music can loop and you don't want the same setting overriden)
    private AudioSource musicSrc;
    
    private Dictionary<AudioSource, GameObject> mLoopedSources;
    
    // make sure to instantiate this if you need an AudioManager and haven't already...
    public static tk2dUIAudioManager Instance {
        get {
            if(instance == null) {
                // O_o WHAT! Who doesn't already have one!
                instance = FindObjectOfType(typeof(tk2dUIAudioManager)) as tk2dUIAudioManager;
                // AddComponent runs Awake at once, so a created manager is already set up when
                // returned.
                if(instance == null) {
                    instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
                }
            }
            return instance;
        }
    }
    // so in the Awake method we'll tie our instance if we don't have one
    // otherwise no sense having two (with both of them playing over top of 
    // each other)
    void Awake () {
        // Only the kept instance runs Setup; duplicates are destroyed before creating any sources.
        if(instance == null) {
            // we don't have one, so use this object
            instance = this;
            DontDestroyOnLoad(gameObject);
            // and do my setup
            Setup();
        } else if (instance != this) {
            // this means we've already established one
            // so we'll destroy the game object
            Destroy(gameObject); 
            return;
        }
    }
    //*------------------------*
    //*---*  END Singleton *---*
    //*------------------------*
    
    void Setup () {
        mLoopedSources = new Dictionary<AudioSource, GameObject>();
        
        audioSrc = gameObject.AddComponent<AudioSource>();
        audioSrc.playOnAwake = false;
		
        musicSrc = gameObject.AddComponent<AudioSource>();
        musicSrc.loop = true;
        musicSrc.playOnAwake = false;
		
		// GetInt returns 0 for a missing key, so the first run starts unmuted.
		audioSrc.mute = (PlayerPrefs.GetInt("sfx_mute") != 0);
		musicSrc.mute = (PlayerPrefs.GetInt("music_mute") != 0); 
    }
    
    // Play a one off clip (can be used for positional audio)
    public void PlayOneShot (AudioClip clip) {
        audioSrc.PlayOneShot(clip);
    }
    
    // Play music (looping)
    public void PlayMusic (AudioClip clip) {
        // Same clip resumes only if stopped, so repeated calls never restart the playing track.
        if(musicSrc.clip == clip) {
            if(!musicSrc.isPlaying) {
                musicSrc.Play();
            }
        } else {
            musicSrc.clip = clip;
            musicSrc.Play();
        }
    }
    
    // Stops the music altogether
    public void StopMusic () {
        musicSrc.Stop();
    }
    
    // SFX mute/unmute
    public void SetSFXMute (bool mute) {
		// Saved immediately so the choice survives quitting before any later save.
		PlayerPrefs.SetInt("sfx_mute", mute ? 1 : 0);
		PlayerPrefs.Save();
		
        audioSrc.mute = mute;
        // mute all looped sources
        foreach(GameObject go in mLoopedSources.Values) {
            // Looped sources follow the SFX setting; music keeps its own mute.
            go.GetComponent<AudioSource>().mute = mute;
        }
    }
    // Music mute/unmute
    public void SetMusicMute (bool mute) {
		PlayerPrefs.SetInt("music_mute", mute ? 1 : 0);
		PlayerPrefs.Save();
		
        musicSrc.mute = mute;
    }
    
    // SFX mute state
    public bool IsSFXMuted () {
        return audioSrc.mute;
    }
    // Music mute state
    public bool IsMusicMuted () {
        return musicSrc.mute;
    }
    
    // Create an audio source that is not bound to OneShots (useful for continuous sounds)
    public AudioSource CreateLoopedSource (AudioClip clip) {
        GameObject go = new GameObject();
        // Child of the persistent manager, so it survives scene loads too.
        go.transform.parent = transform;
        AudioSource src = go.AddComponent<AudioSource>();
        // Starts with the current SFX mute state.
        src.mute = IsSFXMuted();
        src.loop = true;
        src.clip = clip;
        
        mLoopedSources.Add(src, go);
        return src;
    }
    
    // Destroys a looped source
    public void DestroyLoopedSource (AudioSource src) {
        GameObject vGo;
        mLoopedSources.TryGetValue(src, out vGo);
        // An unknown source leaves vGo null, so the call does nothing and the source keeps
        // playing.
        if(vGo != null) {
            src.Stop();
            mLoopedSources.Remove(src);
            Destroy(vGo);
        }
    }
}
