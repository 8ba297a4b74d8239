/*
 * Runs a slicing round: a pan slides in, the player drags a line across its meshes, and each
 * accepted cut labels the pieces with their share of the area. The round is scored on how close
 * the largest piece is to _idealPercentage, which adds points and timer time. mGameState gates all
 * per-frame work, and mWaveState drives the pan animation and accepts input only while Running.
 * When the timer reaches zero the round pauses and opens the extra-time menu, whose result comes
 * back through onContinueSpent. Every round, including the first, starts through the fade sequence
 * that ends in onRestartFadeIn, which resets all state.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Update does work only in Playing; Paused and Counting freeze input, the pan and the timeout
    /// check.
    /// </summary>
    private enum GameState
    {
        Paused,
        Counting,
        Playing
    }

    /// <summary>
    /// Entering and Leaving animate the pan, Running accepts cuts, and Done waits after a scored
    /// cut until replacePan is called.
    /// </summary>
    private enum WaveState
    {
        Entering,
        Running,
        Done,
        Leaving
    }

    public tk2dUIItem _pauseButton;

    /// <summary>
    /// Start marker, end marker and the bar between them that draw the current drag.
    /// </summary>
    public GameObject _startObject;
    public GameObject _endObject;
    public GameObject _middleObject;

    public GameObject _percentageObject;

    public GameObject _statusTextObject;

    public tk2dTextMesh _waveCountLabel;

    public AudioClip _audioPanIn;
    public AudioClip _audioPanOut;
    public AudioClip[] _audioSlice;
    public AudioClip _audioExtraTime;
    
    public GameObject _pan;
    public Vector3 _panOffset;
    public float _panMoveTime = 0.75f;
    private float mPanCurrMoveTime;
    private Vector3 mPanCenterPosition;
    private Vector3 mPanHiddenPosition;

    public GameObject _fadeLayer;
    private GameObject mFadeLayer;

    public GameObject _countdownPrefab;
    private GameObject mCountdown;

    public GameObject _waveCompletePrefab;

    private MeshManager mMeshManager;

    public WaveManager _waveManager;

    public Timer _timer;

    public float _waveTime;
    public float _continueTime;
    public int _minPoints;
    public int _minTime;

    /// <summary>
    /// Target share, in percent, for the largest piece after a cut.
    /// </summary>
    public float _idealPercentage = 50.0f;

    public int _points40_45;
    public int _points46;
    public int _points50;
    public int _time40_45;
    public int _time46;
    public int _time50;

    private int mTotalPoints;

    private Vector3 mFirstPoint;

    /// <summary>
    /// True from an accepted press until release; while set, the markers follow the pointer.
    /// </summary>
    private bool mPressed;

    /// <summary>
    /// Continues bought this round; it doubles the next continue cost.
    /// </summary>
    private int mContinueCount;

    private GameState mGameState;
    private WaveState mWaveState;

    /// <summary>
    /// Makes each pan slide play its sound once; it is cleared whenever a slide starts.
    /// </summary>
    private bool mPlayedPanSound;

    // Use this for initialization
    void Start()
    {
        _startObject.SetActive(false);
        _endObject.SetActive(false);
        _middleObject.SetActive(false);

        mTotalPoints = 0;

        mContinueCount = 0;

        mGameState = GameState.Paused;
        mWaveState = WaveState.Entering;

        mPanCurrMoveTime = 0.0f;

        mPlayedPanSound = false;

        mMeshManager = new MeshManager(_pan);

        _timer.resetTime(_waveTime);
        _timer.setActive(false);

        // The centre position is the pan's placement in the scene, and the hidden position only
        // lowers y.
        mPanHiddenPosition = mPanCenterPosition = _pan.transform.position;

        Vector3 p = Camera.main.ViewportToWorldPoint(Vector3.zero);

        // Half the sprite height below the bottom edge of the viewport puts the pan just off
        // screen.
        mPanHiddenPosition.y = p.y - _pan.GetComponent<tk2dSprite>().GetBounds().size.y * 0.5f;

        mPressed = false;

        _pauseButton.OnClick += onPause;

        mFadeLayer = (GameObject)Instantiate(_fadeLayer);
        mFadeLayer.SetActive(true);
        // The layer starts opaque, and the short fade to opaque only holds it, so the first round
        // goes through onRestartFadeIn like a restart does.
        mFadeLayer.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        iTween.FadeTo(mFadeLayer,
                      iTween.Hash("name", "restart_fade",
                                  "alpha", 1.0f,
                                  "time", 0.1f,
                                  "oncomplete", "onRestartFadeIn",
                                  "onCompleteTarget", gameObject));
        
        // The back action opens the pause menu, the same as the pause button.
        BackManager.AddTarget(onPause);
    }

    private void OnDestroy()
    {
        BackManager.RemoveTarget(onPause);
    }

    // Update is called once per frame
    void Update()
    {
        switch (mGameState)
        {
        case GameState.Paused:
            break;

        case GameState.Counting:
            break;

        case GameState.Playing:
            updatePan();
            updatePlaying();
            break;
        }
    }

    private void updatePan()
    {
        // The timer is shared by both slides, and whatever starts a slide sets it back to zero.
        mPanCurrMoveTime += Time.deltaTime;

        switch (mWaveState)
        {
        case WaveState.Entering:
            if (!mPlayedPanSound)
            {
                tk2dUIAudioManager.Instance.PlayOneShot(_audioPanIn);
                mPlayedPanSound = true;
            }

            Vector3 newPosition = _pan.transform.position;
            // Easing from the current position toward the target gives an eased approach. Once the
            // clamped factor reaches 1, after _panMoveTime seconds, SmoothStep returns the target
            // exactly, so the check below is sure to pass.
            newPosition.y = 
                Mathf.SmoothStep(newPosition.y,
                                 mPanCenterPosition.y,
                                 Mathf.Clamp01(mPanCurrMoveTime / _panMoveTime));
            _pan.transform.position = newPosition;
            float diff = _pan.transform.position.y - mPanCenterPosition.y;

            if (Mathf.Approximately(diff, 0.0f))
            {
                // Snapping to the target removes any leftover float error before input is enabled.
                _pan.transform.position = mPanCenterPosition;
                mWaveState = WaveState.Running;
            }
            break;

        case WaveState.Running:
            break;

        case WaveState.Done:
            break;

        case WaveState.Leaving:
            if (!mPlayedPanSound)
            {
                tk2dUIAudioManager.Instance.PlayOneShot(_audioPanOut);
                mPlayedPanSound = true;
            }

            Vector3 leavingPosition = _pan.transform.position;
            leavingPosition.y = 
                Mathf.SmoothStep(leavingPosition.y,
                                 mPanHiddenPosition.y,
                                 Mathf.Clamp01(mPanCurrMoveTime / _panMoveTime));
            _pan.transform.position = leavingPosition;
            float leavingDiff = _pan.transform.position.y - mPanHiddenPosition.y;

            // Once the pan is fully off screen, onPanLeft loads the next wave into it.
            if (Mathf.Approximately(leavingDiff, 0.0f))
            {
                _pan.transform.position = mPanHiddenPosition;
                onPanLeft();
            }
            break;
        }
    }

    private void updatePlaying()
    {
        // No input is read while the pan is moving or a finished cut waits for replacePan.
        if (mWaveState != WaveState.Running)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            onPress(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            onRelease(Input.mousePosition);
        }

        if (mPressed)
        {
            updateSelection(Input.mousePosition);
        }
        else
        {
            _startObject.SetActive(false);
            _endObject.SetActive(false);
            _middleObject.SetActive(false);
        }

        // pause() sets the state to Paused, so Update stops calling this method and only one
        // extra-time menu is created per timeout.
        if (_timer.getTime() <= 0.0f)
        {
            pause();

            GameObject extraTimeMenu = 
                (GameObject)Instantiate(Resources.Load("ExtraTimeMenu"));
            ExtraTimeController extraTimeController 
                = extraTimeMenu.GetComponent<ExtraTimeController>();
            // The cost doubles with each continue: 1, 2, 4, 8.
            extraTimeController.setContinueCost(1 << mContinueCount);
        }
    }

    public void replacePan()
    {
        // Starts the exit slide; updatePan then hides the pan and calls onPanLeft.
        mWaveState = WaveState.Leaving;
        mPanCurrMoveTime = 0.0f;
        mPlayedPanSound = false;
    }

    private void onPanLeft()
    {
        mWaveState = WaveState.Entering;
        mPanCurrMoveTime = 0.0f;
        mPlayedPanSound = false;

        // The new wave is built while the pan is hidden, and then the pan slides back in.
        _waveManager.startNextWave(_pan, _panOffset, mMeshManager);

        _waveCountLabel.text = getWaveCount().ToString();
        _waveCountLabel.Commit();
    }

    private void onDone()
    {
        float totalArea = mMeshManager.getTotalArea();
        int meshCount = mMeshManager.getMeshCount();

        // Collects each label with its exact percentage so that the leftover percent can be shared
        // out after the loop.
        DecimalSorter d = new DecimalSorter();

        int sum = 0;
        for (int i = 0; i < meshCount; ++i)
        {
            SpriteMesh m = mMeshManager.getMeshAt(i);

            float area = m.getArea();

            // The centroid is in the mesh's local space, so it is converted to world space to
            // place the label and push the piece.
            Vector3 c = m.getCentroid();
            c = m.transform.TransformPoint(c);
            
            // Outline the selected mesh so that its boundaries are highlighted.
            m.outlineMesh();

            // Removes a label left from an earlier cut so that each piece has only one.
            Transform existingPercentage = m.transform.Find("percentage");
            if (existingPercentage != null)
            {
                Destroy(existingPercentage.gameObject);
            }

            // Instantiate the percentage label.
            GameObject percentage 
                = (GameObject)Instantiate(_percentageObject);
            percentage.name = "percentage";
            
            // Example: a piece with 3.3 of 10 area units gives 33.0 percent, and only its floor,
            // 33, goes into sum.
            float per = (area / totalArea) * 100.0f;
            sum += Mathf.FloorToInt(per);
            d.addObject(per, percentage);

            percentage.transform.parent = m.gameObject.transform;
            Vector3 p = c;
            p.z = 0.0f;
            percentage.transform.position = p;

            // Animate the mesh moving away from the center.
            Vector3 e = m.transform.position + c * 0.1f;
            // The push offset is a tenth of the world centroid, and z is kept so that pieces stay
            // in their draw layer.
            e.z = m.transform.position.z;
            iTween.MoveTo(m.gameObject,
                          iTween.Hash("position", e,
                                      "time", 1.0f));

            Vector3 f = percentage.transform.localScale;
            // The label pops from zero to its prefab scale over 0.25 seconds.
            percentage.transform.localScale = Vector3.zero;
            iTween.ScaleTo(percentage,
                           f,
                           0.25f);
        }

        // s is the number of percent points lost to flooring. For example, 33.6, 33.3 and 33.1
        // floor to 99, so s is 1.
        int s = 100 - sum;

        List<DecimalSorter.Element> l = d.getSortedList();

        int max = 0;
        GameObject maxGameObject = null;

        foreach (DecimalSorter.Element e in l)
        {
            GameObject g = (GameObject)e.obj;
            // The first s entries in sorted order each get one extra point. In the example the
            // first entry shows 34, and the others keep their floors, since s is then no longer
            // positive.
            int rounded = Mathf.FloorToInt(e.number) + ((s > 0) ? 1 : 0);
            tk2dTextMesh tm = g.GetComponent<tk2dTextMesh>();
            tm.text = rounded + "%";
            tm.Commit();
            s -= 1;

            // A piece that rounds to 0 percent or less is hidden together with its label; the
            // label's parent is the mesh.
            if (rounded <= 0)
            {
                g.transform.parent.gameObject.SetActive(false);
            }

            // Strict comparison keeps the earliest entry among equal maxima.
            if (rounded > max)
            {
                max = rounded;
                maxGameObject = g;
            }
        }

        // Only the largest piece keeps a visible label, and the status text is attached to it.
        foreach (DecimalSorter.Element e in l)
        {
            GameObject g = (GameObject)e.obj;
            g.SetActive(g == maxGameObject);
        }

        // With an ideal of 50, a largest piece of 50 gives a v of 0 (perfect), 53 gives 3 (good),
        // 57 gives 7 (nice), and 62 gives 12, which keeps the minimum score and the bad status.
        float v = Mathf.Abs(_idealPercentage - max);

        int points = _minPoints;
        int time = _minTime;

        string statusText = "status_bad";

        if (v <= 10)
        {
            if (v >= 5)
            {
                points = _points40_45;
                time = _time40_45;

                statusText = "status_nice";
            }
            else
            {
                // For v under 5, points blend linearly from _points50 at v = 0 toward _points46 as
                // v nears 5. For example, v = 2 gives a = 0.4 and 0.4 * _points46 + 0.6 *
                // _points50, floored.
                float a = v / 5.0f;
                points = Mathf.FloorToInt(_points46 * a + _points50 * (1.0f - a));
                time = Mathf.FloorToInt(_time46 * a + _time50 * (1.0f - a));

                // v is the absolute difference between _idealPercentage and an integer, so an
                // exact zero here depends on _idealPercentage being whole.
                if (v == 0)
                {
                    statusText = "status_perfect";
                }
                else
                {
                    statusText = "status_good";
                }
            }
        }

        GameObject statusTextObject 
            = (GameObject)Instantiate(_statusTextObject);
        statusTextObject.transform.parent = maxGameObject.transform;
        // The text sits above the winning label in that label's local space.
        statusTextObject.transform.localPosition = new Vector3(0.0f, 65.0f, -0.1f);
        statusTextObject.transform.localScale = Vector3.one * 1.25f;

        tk2dTextMesh statusTextMesh = statusTextObject.GetComponent<tk2dTextMesh>();
        statusTextMesh.text = LanguageManager.getInstance().getText(statusText);
        statusTextMesh.Commit();

        _timer.addTime(time);

        // Done stops further cuts until the pan is replaced.
        mWaveState = WaveState.Done;

        GameObject waveComplete = (GameObject)Instantiate(_waveCompletePrefab);

        WaveComplete waveCompleteScript = waveComplete.GetComponent<WaveComplete>();
        waveCompleteScript.setScore(points, time);

        mTotalPoints += points;
    }

    public SpriteMesh createSpriteMesh(tk2dSprite sprite, GameObject obj)
    {
        // Get the sprite definition.
        tk2dSpriteDefinition currentSprite = sprite.GetCurrentSpriteDef();

        // Get the respective atlast for the sprite definition.
        Texture2D atlas = (Texture2D)currentSprite.material.mainTexture;

        // Compute the boundaries of the sprite mesh.
        Vector2 min = currentSprite.uvs[0];
        // Bounds of the sprite's UVs in the atlas, converted to pixels below.
        Vector2 max = currentSprite.uvs[0];
        for (int i = 1; i < currentSprite.uvs.Length; ++i)
        {
            min.x = Mathf.Min(min.x, currentSprite.uvs[i].x);
            min.y = Mathf.Min(min.y, currentSprite.uvs[i].y);

            max.x = Mathf.Max(max.x, currentSprite.uvs[i].x);
            max.y = Mathf.Max(max.y, currentSprite.uvs[i].y);
        }
        min.x *= atlas.width;
        min.y *= atlas.height;
        max.x *= atlas.width;
        max.y *= atlas.height;

        // Dimensions of the region.
        Vector2 d = new Vector2(max.x - min.x, max.y - min.y);

        // Get the outline of the region.
        Vector2[] o = MarchingSquares.getPointMesh(
                atlas, 
                Mathf.FloorToInt(min.x),
                Mathf.FloorToInt(min.y),
                Mathf.FloorToInt(d.x),
                Mathf.FloorToInt(d.y),
                atlas.width, 
                atlas.height);
        // Only every other outline point is kept, which halves the polygon's vertex count.
        List<Vector2> outlinePoints = new List<Vector2>();
        for (int i = 0; i < o.Length; i += 2)
        {
            outlinePoints.Add(o[i]);
        }

        // Create an atlas with the region.
        float w = atlas.width - d.x;
        // atlas.width - w is d.x, so the offset is minus the region's centre in pixels. For
        // example, min.x 100 and d.x 200 give -200, which centres the region on the mesh origin.
        float h = atlas.height - d.y;

        bool isFlipped = currentSprite.flipped == tk2dSpriteDefinition.FlipMode.Tk2d;

        SpriteMesh mesh = SpriteMesh.create(atlas,
                                            outlinePoints.ToArray(),
                                            new Vector2(atlas.width, atlas.height),
                                            new Vector3(-(atlas.width - w) * 0.5f - min.x,
                                                        -(atlas.height - h) * 0.5f - min.y,
                                                        0.0f));
        mesh.setFlipped(isFlipped);
        mesh.transform.position = obj.transform.position;
        mesh.transform.rotation = obj.transform.rotation;
        // Sprites stored rotated by tk2d are turned 90 degrees about z so they appear upright.
        if (isFlipped)
        {
            mesh.transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), 90.0f);
        }

        return mesh;
    }

    /// <summary>
    /// Depth first, each child sprite is hidden and replaced by a mesh parented under the parent's
    /// mesh, so the mesh tree copies the object tree.
    /// </summary>
    public void createMeshHierarchy(GameObject obj, SpriteMesh parent)
    {
        for (int i = 0; i < obj.transform.childCount; ++i)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;

            child.SetActive(false);

            SpriteMesh childMesh
                = createSpriteMesh(child.GetComponent<tk2dSprite>(), child);
            childMesh.transform.parent = parent.transform;

            createMeshHierarchy(child, childMesh);
        }
    }

    private void onPause()
    {
        // Removes a countdown in progress before pausing and opening the pause menu.
        stopCountdown();
        pause();
        Instantiate(Resources.Load("PauseMenu"));
    }

    public void onPauseReturn()
    {
        startCountdown();
    }

    public void onContinueSpent()
    {
        // Raising the count doubles the cost of the next continue.
        ++mContinueCount;
        _timer.addTime(_continueTime);

        // Play resumes through the same countdown as a return from pause.
        onPauseReturn();

        tk2dUIAudioManager.Instance.PlayOneShot(_audioExtraTime);
    }

    public void pause()
    {
        mGameState = GameState.Paused;
        _timer.setActive(false);
    }

    public void resume()
    {
        mGameState = GameState.Playing;
        _timer.setActive(true);
    }

    private void stopCountdown()
    {
        // mCountdown keeps pointing at the removed object, so this step can run again on the next
        // stop.
        if (mCountdown != null)
        {
            mCountdown.GetComponent<Animation>().Stop();
            mCountdown.GetComponent<Countdown>().removeFromScene();
        }
    }

    public void startCountdown()
    {
        // Only one countdown instance is kept alive at a time.
        stopCountdown();

        mGameState = GameState.Counting;

        mCountdown = (GameObject)Instantiate(_countdownPrefab);
    }

    public void onRestart()
    {
        // Stops this component's coroutines and any running countdown animation before the screen
        // fades.
        StopAllCoroutines();

        if (mCountdown != null)
        {
            mCountdown.GetComponent<Animation>().Stop();
        }
        
        mFadeLayer.SetActive(true);
        // The layer starts transparent and fades to opaque in 0.25 seconds, hiding the reset done
        // in onRestartFadeIn.
        mFadeLayer.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        // The fade is stopped by name so that a restart during an earlier fade does not leave two
        // fades fighting.
        iTween.StopByName(mFadeLayer, "restart_fade");
        iTween.FadeTo(mFadeLayer,
                      iTween.Hash("name", "restart_fade",
                                  "alpha", 1.0f,
                                  "time", 0.25f,
                                  "oncomplete", "onRestartFadeIn",
                                  "onCompleteTarget", gameObject));
    }

    private void onRestartFadeIn()
    {
        // Fades the layer back out while everything below resets behind it.
        iTween.StopByName(mFadeLayer, "restart_fade");
        iTween.FadeTo(mFadeLayer,
                      iTween.Hash("name", "restart_fade",
                                  "alpha", 0.0f,
                                  "time", 0.25f,
                                  "oncomplete", "onRestartFadeOut",
                                  "onCompleteTarget", gameObject));

        _waveManager.restart();
        _waveManager.startNextWave(_pan, _panOffset, mMeshManager);

        // The pan returns to hidden and will slide in once a countdown or other caller sets
        // Playing.
        mWaveState = WaveState.Entering;
        mPanCurrMoveTime = 0.0f;
        mPlayedPanSound = false;

        _pan.transform.position = mPanHiddenPosition;

        // The timer is refilled but stays inactive until play resumes.
        _timer.resetTime(_waveTime);
        _timer.setActive(false);

        mTotalPoints = 0;

        mPressed = false;

        _startObject.SetActive(false);
        _endObject.SetActive(false);
        _middleObject.SetActive(false);

        mContinueCount = 0;

        _waveCountLabel.text = getWaveCount().ToString();
        _waveCountLabel.Commit();

        // The first run shows the tutorial instead of the countdown and stores a flag so that
        // later restarts skip it.
        if (PlayerPrefs.GetInt("shown_tutorial", 0) == 1)
        {
            startCountdown();
        }
        else
        {
            PlayerPrefs.SetInt("shown_tutorial", 1);
            PlayerPrefs.Save();

            Instantiate(Resources.Load("TutorialMessage"));
        }
    }

    private void onRestartFadeOut()
    {
        mFadeLayer.SetActive(false);
    }

    /// <summary>
    /// Starts a drag only when the press ray hits no collider, so presses on colliders such as
    /// meshes do not start a line.
    /// </summary>
    private void onPress(Vector3 screenPos)
    {
        if (mPressed)
            return;

        Ray r = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;

        bool b = true;
        if (Physics.Raycast(r, out hit))
        {
            b = false;
        }

        if (b)
        {
            mPressed = true;
            // The press point is kept in world space; updateSelection replaces its z with the
            // start marker's depth.
            mFirstPoint = Camera.main.ScreenToWorldPoint(screenPos);
        }
    }

    private void onRelease(Vector3 screenPos)
    {
        if (!mPressed)
            return;

        // The flag is cleared first so that the same release cannot be handled twice.
        mPressed = false;
        // The markers are moved to the release point first, so the cut follows the drawn line.
        updateSelection(screenPos);

        Ray r = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;

        bool b = true;
        if (Physics.Raycast(r, out hit))
        {
            // The cut is rejected only when the release lands on a collider that carries a
            // SpriteMesh.
            b = hit.collider.gameObject.GetComponent<SpriteMesh>() == null;
        }

        // cut gets the marker positions and returns true only when it actually cut, which alone
        // gives the sound and scoring.
        if (b && mMeshManager.cut(_startObject.transform.position, _endObject.transform.position))
        {
            // Random.Range with ints excludes the upper bound, so any clip can be chosen.
            tk2dUIAudioManager.Instance.PlayOneShot(_audioSlice[UnityEngine.Random.Range(0, _audioSlice.Length)]);
            
            onDone();
        }
    }

    private void updateSelection(Vector3 screenPos)
    {
        _startObject.SetActive(true);
        _endObject.SetActive(true);
        _middleObject.SetActive(true);

        // Each marker keeps its own z so that it stays in its draw layer.
        mFirstPoint.z = _startObject.transform.position.z;
        _startObject.transform.position = mFirstPoint;

        Vector3 secondPoint = Camera.main.ScreenToWorldPoint(screenPos);
        secondPoint.z = _endObject.transform.position.z;
        _endObject.transform.position = secondPoint;

        Vector3 direction = _endObject.transform.position - _startObject.transform.position;

        float dist = direction.magnitude;

        // The angle is in degrees from the x axis; for example, a drag of (1, 1) gives 45.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        Vector3 middleVector = (_startObject.transform.position + _endObject.transform.position) * 0.5f;
        // The bar sits one unit deeper in z than the start marker.
        middleVector.z = _startObject.transform.position.z + 1.0f;
        _middleObject.transform.position = middleVector;
        // Scaling x by the distance stretches the bar between the markers, with a fixed thickness
        // of 10.
        _middleObject.transform.localScale = new Vector3(dist, 10.0f, 1.0f);
        _middleObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, angle);

        Ray r = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;

        bool b = true;
        if (Physics.Raycast(r, out hit))
        {
            b = hit.collider.gameObject.GetComponent<SpriteMesh>() == null;
        }

        // This is the same check that onRelease makes, plus an intersection test, so a green bar
        // means the release would be tried as a cut.
        b = b && mMeshManager.intersectsLine(_startObject.transform.position, _endObject.transform.position);

        _middleObject.GetComponent<Renderer>().material.color = b ? Color.green : Color.white;
    }

    public float getTotalTime()
    {
        return _timer.getTotalTime();
    }

    public int getWaveCount()
    {
        return _waveManager.getWaveCount();
    }

    public int getTotalPoints()
    {
        return mTotalPoints;
    }

}
