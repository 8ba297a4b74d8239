/*
 * Shows a 0 to 1 value as a bar made of three clipped sprites, left, center and right, which fill
 * in that order. Start measures each piece's full width from its bounds and its maximum clip
 * fraction. setValue then hands out the value's share of the total width piece by piece.
 */
using UnityEngine;

/*
     Visualization of the progress towards the success goal
*/
public class ProgressBar : MonoBehaviour
{
	public tk2dSlicedSprite _back;
	public tk2dClippedSprite _frontLeft;
	public tk2dClippedSprite _frontCenter;
	public tk2dClippedSprite _frontRight;

	public float _frontLeftClipMaxW;
	public float _frontCenterClipMaxW;
	public float _frontRightClipMaxW;
	
	float mFrontLeftWidth;
	float mFrontCenterWidth;
	float mFrontRightWidth;
	float mFrontWidth;

    float mValue;

    void Start()
    {
        mFrontLeftWidth = _frontLeft.GetBounds().size.x * _frontLeftClipMaxW;
        // The center piece is stretched by its transform, so its scale is part of its width.
        mFrontCenterWidth = _frontCenter.GetBounds().size.x * _frontCenter.transform.localScale.x * _frontCenterClipMaxW;
        mFrontRightWidth = _frontRight.GetBounds().size.x * _frontRightClipMaxW;
        mFrontWidth = mFrontLeftWidth + mFrontCenterWidth + mFrontRightWidth;

        // A value set before Start is reapplied here, once the piece widths are known.
        setValue(mValue);
    }

    // Set the value to display
    public void setValue(float value)
    {
        mValue =  value;

        float width = mValue * mFrontWidth;

        // For example, with widths 10, 80 and 10 and a value of 0.5, width is 50: the left piece
        // fills, 40 of the center's 80 (half) shows, and the right piece gets -40, which clamps to
        // zero.
        setClippedWidth (_frontLeft, Mathf.Clamp01 (width / mFrontLeftWidth) * _frontLeftClipMaxW);
        width -= mFrontLeftWidth;

        setClippedWidth (_frontCenter, Mathf.Clamp01 (width / mFrontCenterWidth) * _frontCenterClipMaxW);
        width -= mFrontCenterWidth;
		
        setClippedWidth (_frontRight, Mathf.Clamp01 (width / mFrontRightWidth) * _frontRightClipMaxW);
    }

    public float getValue()
    {
        return mValue;
    }

    void setClippedWidth(tk2dClippedSprite sprite, float width)
    {
        Rect clip = sprite.ClipRect;
        clip.width = width;
        sprite.ClipRect = clip;
    }

    public float getBarSize()
    {
        return mFrontWidth;
    }
}
