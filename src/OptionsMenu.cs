using UnityEngine;

/*
	Options dialog containing various toggles and buttons to control
    game settings.
*/

public class OptionsMenu : MenuController
{
    // Toggle controls for sound setting
    public tk2dUIToggleControl _SFXToggle;
    public tk2dUIToggleControl _musicToggle;

    void Start()
    {
        // Start is hidden, not overridden, so the base setup must be called explicitly.
        base.Start();

        // Hook SFX toggle events and set toggle state
        _SFXToggle.OnToggle += onSFXToggle;
        // Toggle shows "on" when not muted; the handlers below invert again when writing back.
        _SFXToggle.IsOn = !(tk2dUIAudioManager.Instance.IsSFXMuted());
        // Hook music toggle events and set toggle state
        _musicToggle.OnToggle += onMusicToggle;
        _musicToggle.IsOn = !(tk2dUIAudioManager.Instance.IsMusicMuted());

        // Set localized item labels (quick fix)
        LanguageManager langMgr = LanguageManager.getInstance();
        tk2dTextMesh text = _musicToggle.gameObject.GetComponentInChildren<tk2dTextMesh>();
        // The label text in the scene is used as the lookup key, so this runs once; a second call
        // would look up the translated text.
        text.text = langMgr.getText(text.text);
        text.Commit();

        text = _SFXToggle.gameObject.GetComponentInChildren<tk2dTextMesh>();
        text.text = langMgr.getText(text.text);
        text.Commit();
    }

    void onSFXToggle(tk2dUIToggleButton item)
    {
        tk2dUIAudioManager.Instance.SetSFXMute(!item.IsOn);
    }

    void onMusicToggle(tk2dUIToggleButton item)
    {
        tk2dUIAudioManager.Instance.SetMusicMute(!item.IsOn);
    }
}
