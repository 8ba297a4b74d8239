using UnityEngine;

/*
	Main pause menu containing various buttons to navigate the rest of
    of the game.
*/

public class PauseController : MenuController 
{
    protected override void onLeaving() {
        // If a restart wasn't ordered, signal that the pause menu is over
        if(!mShouldRestart)
        {
            GameController game = FindObjectOfType(typeof(GameController)) as GameController;
            // Assumes a GameController is present whenever a pause menu exists; without one this
            // throws.
            game.onPauseReturn();
        }
    }
}
