using UnityEngine;

/// <summary>
/// Counts 3, 2, 1 while its animation plays, then resumes the game and removes itself.
/// </summary>
public class Countdown : MonoBehaviour
{
    public tk2dTextMesh _label;
    public int _count = 3;

    private int mCurrent;
    private float mTime;

    void Start()
    {
        mCurrent = _count;
        showCount();
    }

    void Update()
    {
        // A stopped animation means the countdown was cancelled.
        if (!GetComponent<Animation>().isPlaying)
            return;

        mTime += Time.deltaTime;
        if (mTime < 1.0f)
            return;

        mTime -= 1.0f;
        --mCurrent;

        if (mCurrent > 0)
        {
            showCount();
            return;
        }

        GameController game = FindObjectOfType(typeof(GameController)) as GameController;
        game.resume();

        removeFromScene();
    }

    private void showCount()
    {
        _label.text = mCurrent.ToString();
        _label.Commit();
    }

    public void removeFromScene()
    {
        Destroy(gameObject);
    }
}
