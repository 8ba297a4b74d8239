/*
 * Shows the trophy popup for a level. setLevel must be called before Start, which fills in the
 * level number, the text keyed by level and a trophy sprite numbered from one, so index 0 shows
 * trophy_1. The title and unlock labels' own text serves as translation keys, and OnExit fires
 * when the menu leaves.
 */
using UnityEngine;
using System;

public class TrophyMessage : MenuController {
	public tk2dTextMesh _titleLabel;
	public tk2dTextMesh _unlockLabel;
	public tk2dTextMesh _textLabel;
	public tk2dTextMesh _levelLabel;
	public tk2dSprite _trophyImage;
	
	public Action OnExit;
	
	private int mLevel;
	
	private void Start() {
		base.Start();
		
		LanguageManager lm = LanguageManager.getInstance();
		
		_levelLabel.text = mLevel.ToString();
		_levelLabel.Commit();
		
		_titleLabel.text = lm.getText(_titleLabel.text);
		_titleLabel.Commit();
		
		_unlockLabel.text = lm.getText(_unlockLabel.text);
		_unlockLabel.Commit();
		
		_textLabel.text = lm.getText("trophy_message_" + mLevel);
		_textLabel.Commit();
		
		int trophyIndex = LevelManager.getInstance().getTrophyIndex(mLevel);
		_trophyImage.SetSprite("trophy_" + (trophyIndex + 1));
	}
	
	public void setLevel(int level) {
		mLevel = level;
	}
	
	public void setInitialDelay(float time) {
		mInitialDelay = time;
	}
	
	protected override void onLeaving() {
		if (OnExit != null) {
			OnExit();
		}
	}
}
