/*
 * Shows the extra-time offer once the round's timer runs out. A clock pointer turns for two
 * seconds, and the player can spend continues before it stops. GameController sets the cost right
 * after creating this menu, and Start then writes it into the label. Both the timeout and a paid
 * continue end in onLeaving, which uses mShouldContinue to either resume the round or open the
 * game-over menu.
 */
using UnityEngine;

public class ExtraTimeController : MenuController
{

    public GameObject _clockPointer;
    public tk2dTextMesh _continueLabel;
    public tk2dTextMesh _costLabel;

    /// <summary>
    /// Set only after a paid continue, and read by onLeaving.
    /// </summary>
    private bool mShouldContinue;

    private int mContinueCost;

    private void Start()
    {
        base.Start();

        mShouldContinue = false;

        connectButton("continue", pressedContinue);

        _costLabel.text = mContinueCost.ToString();
        _costLabel.Commit();

        onContinueCountChanged();

        ContinueManager.getInstance().OnContinueCountChanged
            += onContinueCountChanged;
    }

    protected override void OnDestroy()
    {
        ContinueManager.getInstance().OnContinueCountChanged
            -= onContinueCountChanged;

        base.OnDestroy();
    }

    private void onContinueCountChanged()
    {
        _continueLabel.text 
            = ContinueManager.getInstance().getContinueCount().ToString();
        _continueLabel.Commit();
    }

    public void setContinueCost(int cost)
    {
        mContinueCost = cost;
    }

    protected override void onEnterAnimationComplete()
    {
        startClockAnimation();
    }

    private void startClockAnimation()
    {
        // iTween counts the amount in full turns, so the pointer makes one clockwise turn in two
        // seconds and then calls onTimeout on this object by name.
        iTween.RotateBy(
               _clockPointer,
               iTween.Hash("amount", new Vector3(0.0f, 0.0f, -1.0f),
                           "time", 2.0f,
                           "easetype", iTween.EaseType.linear,
                           "oncomplete", "onTimeout",
                           "oncompletetarget", gameObject));
    }

    private void onTimeout()
    {
        leave();
    }

    protected override void onLeaving()
    {
        GameController g = 
            FindObjectOfType(typeof(GameController)) as GameController;
        if (g != null)
        {
            if (mShouldContinue)
            {
                g.onContinueSpent();
            }
            else
            {
                Instantiate(Resources.Load("GameOverMenu"));
            }
        }
    }

    private void pressedContinue()
    {
        ContinueManager continueManager = ContinueManager.getInstance();

        // The cost comes from GameController as 1 << continues already used this round: 1, then 2,
        // then 4.
        if (continueManager.getContinueCount() >= mContinueCost)
        {
            continueManager.addContinues(-mContinueCost);

            mShouldContinue = true;

            leave();
        }
        else
        {
            // Pause the clock.
            iTween.Stop(_clockPointer);
            // Without enough continues, the clock is stopped and reset to its start, and the store
            // opens; onStoreExit restarts the full two-second turn.
            _clockPointer.transform.localRotation = Quaternion.identity;

            GameObject storeMenu = (GameObject)Instantiate(Resources.Load("StoreMenu"));
            StoreController storeController 
                = storeMenu.GetComponent<StoreController>();
            storeController.OnStoreExit += onStoreExit;
        }
    }

    private void onStoreExit()
    {
        startClockAnimation();
    }

}
