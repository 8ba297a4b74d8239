/*
 * On leaving, resumes the game through any GameController found in the scene.
 */
using UnityEngine;

public class TutorialMessage : MenuController {
	protected override void onLeaving() {
		GameController gc = FindObjectOfType(typeof(GameController)) as GameController;
		if (gc != null) {
			gc.onPauseReturn();
		}
	}
}
