/*
 * Shows a modal popup built from the MessageBox prefab. Callers create it with a text, add buttons
 * with callbacks and then call Show, which lays out the buttons, scales the box in and fades a
 * dark layer behind it. A button press, the close button and the back key all go through leave,
 * which disables input and animates out. When the fade ends, onEnd runs the chosen callback and
 * destroys both objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MessageBox : MonoBehaviour {
	public AudioClip _popupSound;
	public float _bottomOffset = 90f;
	
	public tk2dUIItem _closeBtn;
	public tk2dSlicedSprite _background;
	public tk2dTextMesh _text;
	
	
	private static MessageBox mWaitDialog = null;
	
	// every button keeps its object and its callback
	private class ButtonInfo {
		public GameObject obj;
		public Action callback;
		public ButtonInfo(GameObject obj, Action callback) {
			this.obj = obj;
			this.callback = callback;
		}
	}
	private string mActionName = "action_move";
	private List<ButtonInfo> mButtons = new List<ButtonInfo>();	// buttons array
	private GameObject mFadeObject;
	/// <summary>
	/// -1 means the box was closed without a button, so onEnd runs the close callback instead.
	/// </summary>
	private int mButtonIndex = -1;	// the button pressed
	private Action mCloseCallback;
	private bool mLeaving = false;	// set once the closing animation has started
	
	public static MessageBox Create(string text) {
		GameObject go = (GameObject)Instantiate(Resources.Load("MessageBox"));
		
		MessageBox messageBox = go.GetComponent<MessageBox>();
		messageBox._text.text = text;
		messageBox._text.Commit();
		
		return messageBox;
	}
	
	public static void ShowWaitDialog() {
		// Hiding the old dialog first keeps at most one wait dialog alive.
		HideWaitDialog();
		mWaitDialog = MessageBox.Create(LanguageManager.getInstance().getText("wait_dialog_text"));
		mWaitDialog.HideCloseButton();
		mWaitDialog.Show();
	}
	
	public static void HideWaitDialog() {
		if (mWaitDialog != null) {
			mWaitDialog.leave();
			mWaitDialog = null;
		}
	}
	
	void OnDestroy() {
		BackManager.RemoveTarget(OnBackPressed);
	}
	
	//
	// Public
	//
	
	// adds a button giving the caption and a callback
	public void AddButton(string text, Action callback) {
		GameObject go = (GameObject)Instantiate(Resources.Load("StretchableButton"));
		StretchableButton button = go.GetComponent<StretchableButton>();
		button.SetText(text);
		AddButton(go, callback);
	}
	
	public void AddButton(GameObject btn, Action callback) {
		// The name is the button's index in mButtons, and OnButtonPress parses it back, so it must
		// stay unchanged.
		btn.name = mButtons.Count.ToString();
		btn.transform.parent = transform;
		btn.transform.localScale = Vector3.one;
		btn.GetComponent<tk2dUIItem>().OnClickUIItem += OnButtonPress;
		
		ButtonInfo info = new ButtonInfo(btn, callback);
		mButtons.Add(info);
	}
	
	// shows the messagebox
	public void Show() {
		// HideCloseButton must be called before Show to keep the close button unwired.
		if (_closeBtn.gameObject.activeSelf) {
			_closeBtn.OnClick += OnBackPressed;
		}
		
		transform.localScale = Vector3.zero;
		
		// initialize positions of buttons
		float width = _background.dimensions.x*0.8f;
		float offset = width / mButtons.Count;
		Vector2 pos = new Vector2((-offset * mButtons.Count + offset) * 0.5f, -_background.dimensions.y * 0.5f + _bottomOffset);
		
		foreach (var btn in mButtons) {
			btn.obj.transform.localPosition = pos;
			pos.x += offset;
		}
		
		iTween.ScaleTo(gameObject, iTween.Hash(
			"name", mActionName,
			"scale", Vector3.one,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutElastic
		));

		// fade object
		mFadeObject = (GameObject)Instantiate(Resources.Load("fade_layer"));
		mFadeObject.GetComponent<Renderer>().material.color = new Color(0f,0f,0f,0f);
		mFadeObject.transform.position = new Vector3(0f, 0f, transform.position.z + 1f);
		iTween.FadeTo(mFadeObject, iTween.Hash(
			"name", mActionName,
			"alpha", 0.4f,
			"time", 0.25f
		));
		
		BackManager.AddTarget(OnBackPressed);
		
		if (_popupSound != null) {
			tk2dUIAudioManager.Instance.PlayOneShot(_popupSound);
		}
	}
	
	public void HideCloseButton() {
		_closeBtn.gameObject.SetActive(false);
	}
	
	// sets the close callback
	public void SetCloseButtonCallback(Action callback) {
		mCloseCallback = callback;
	}

	/// <summary>
	/// mLeaving ignores repeated back presses while the closing animation runs.
	/// </summary>
	private void OnBackPressed() {
		if (mLeaving)
			return;
		mButtonIndex = -1;
		leave();
	}
	
	private void OnButtonPress(tk2dUIItem item) {
		mButtonIndex = Int32.Parse(item.gameObject.name);
		leave();
	}
	
	private void invoke(Action action) {
		if (action != null) {
			action();
		}
	}
	
	//
	// Private
	//
	
	private void onEnd() {
		if (mButtonIndex >= 0) {
			invoke(mButtons[mButtonIndex].callback);
		} else {
			invoke(mCloseCallback);
		}
		Destroy(mFadeObject);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Disabling every child UI item stops a second press from changing mButtonIndex. Running
	/// tweens are stopped by name so they cannot override the exit animation. onEnd is found by
	/// name as the fade's completion message, so renaming it breaks closing.
	/// </summary>
	private void leave() {
		mLeaving = true;
		tk2dUIItem[] items = GetComponentsInChildren<tk2dUIItem>();
		foreach (tk2dUIItem item in items) {
			item.enabled = false;
		}
		
		iTween.StopByName(gameObject, mActionName);
		iTween.StopByName(mFadeObject, mActionName);
		iTween.ScaleTo(gameObject, Vector3.zero, 0.25f);
		iTween.FadeTo(mFadeObject, iTween.Hash(
			"alpha", 0f,
			"time",  0.25f,
			"oncomplete", "onEnd",
			"onCompleteTarget", gameObject
		));
	}
}
