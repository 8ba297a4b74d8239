using UnityEngine;

/// <summary>
/// Shows the points and time a wave earned, then sends the pan away and removes itself.
/// </summary>
public class WaveComplete : MonoBehaviour
{
    public tk2dTextMesh _pointsLabel, _timeLabel;
    public float _displayTime = 1.5f;

    private float mTime;

    public void setScore(int points, int time)
    {
        _pointsLabel.text = "+" + points;
        _pointsLabel.Commit();

        _timeLabel.text = "+" + time;
        _timeLabel.Commit();
    }

    void Update()
    {
        mTime += Time.deltaTime;
        if (mTime < _displayTime)
            return;

        GameController game = FindObjectOfType(typeof(GameController)) as GameController;
        game.replacePan();

        Destroy(gameObject);
    }
}
