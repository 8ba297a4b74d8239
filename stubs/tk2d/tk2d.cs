// Stand-in for the 2D Toolkit types the game uses: UI items raised by taps, toggles, text meshes,
// sprites with a name and a size, the camera's extents, masks and a scrollable area.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown, OnUp, OnClick, OnRelease;
    public event Action<tk2dUIItem> OnClickUIItem;

    // A tap counts only while the item is enabled and its object active.
    internal bool tap()
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return false;
        raise(OnDown);
        raise(OnUp);
        raise(OnClick);
        raise(OnRelease);
        if (OnClickUIItem != null)
            OnClickUIItem(this);
        return true;
    }

    static void raise(Action action)
    {
        if (action != null)
            action();
    }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem;
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public bool IsOn;
    public event Action<tk2dUIToggleButton> OnToggle;

    void OnEnable() { uiItem.OnClick += flip; }
    void OnDisable() { uiItem.OnClick -= flip; }

    void flip()
    {
        IsOn = !IsOn;
        if (OnToggle != null)
            OnToggle(this);
    }
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Vector2 characterSize = new Vector2(20, 30);

    // The text is drawn as it stands; there is no mesh to rebuild.
    public void Commit() { }

    internal override bool localBounds(out Bounds b)
    {
        b = new Bounds(Vector3.zero, new Vector3(text.Length * characterSize.x, characterSize.y, 0));
        return true;
    }
}

public class tk2dSpriteDefinition
{
    public enum FlipMode { None, Tk2d }

    public Material material;
    public Vector2[] uvs;
    public FlipMode flipped;
}

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName;
    public Vector2 size = new Vector2(100, 100);
    public Color color = Color.white;
    public tk2dSpriteDefinition definition;

    public void SetSprite(string name) { spriteName = name; }
    public tk2dSpriteDefinition GetCurrentSpriteDef() { return definition; }
    public virtual Bounds GetBounds() { return new Bounds(Vector3.zero, size); }

    internal override bool localBounds(out Bounds b)
    {
        b = GetBounds();
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(100, 100);
    public override Bounds GetBounds() { return new Bounds(Vector3.zero, dimensions); }
}

public class tk2dTiledSprite : tk2dSlicedSprite { }

public class tk2dCamera : MonoBehaviour
{
    public Rect ScreenExtents { get { return new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height); } }
}

public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(100, 100);
    Vector2 mBuiltSize;

    public void Build() { mBuiltSize = size; }

    internal override bool localBounds(out Bounds b)
    {
        b = new Bounds(Vector3.zero, mBuiltSize);
        return true;
    }
}

// The content scrolls at the velocity it is given, slowing down, within its length.
public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public float ContentLength, VisibleAreaLength;
    public float damping = 0.9f;
    float mVelocity, mScroll;

    public void setCurrentVelocity(float velocity) { mVelocity = velocity; }

    void Update()
    {
        mScroll = Mathf.Max(0, Mathf.Min(mScroll + mVelocity * Time.deltaTime, ContentLength - VisibleAreaLength));
        mVelocity *= damping;
        Vector3 p = contentContainer.transform.localPosition;
        p.x = -mScroll;
        contentContainer.transform.localPosition = p;
    }
}
