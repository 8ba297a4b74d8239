/*
 * Traces the outline of the opaque pixels in a rectangle of a texture and reduces it to fewer
 * points. getPointMesh reads the pixels and process finds the first opaque pixel. It then walks
 * the boundary one step at a time, choosing each step from the 2x2 pixel square at the current
 * corner, until it returns to the start. The point list is then simplified by
 * Ramer-Douglas-Peucker with a tolerance of 5 pixels.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarchingSquares
{
	private const float Tolerance = 0.0001f;
	private const float Epsilon = 5f;

	Color[] mPixels;
	private int mStartX, mStartY, mWidth, mHeight, mTotalWidth;

	private MarchingSquares (Color[] pixels, int startX, int startY, int width, int height, int totalWidth, int totalHeight)
	{
		mPixels = pixels;
		mStartX = startX;
		mStartY = startY;
		mWidth = width;
		mHeight = height;
		// Pixel arrays are row-major, so mTotalWidth is the row length used to index any pixel.
		mTotalWidth = totalWidth;
	}

	// this could start at -1 as well, but doesn't turn up to be useful
	public static Vector2[] getPointMesh (Texture2D texture, int startX, int startY, int width, int height, int totalWidth, int totalHeight)
	{
		MarchingSquares ms = new MarchingSquares (texture.GetPixels (), startX, startY, width, height, totalWidth, totalHeight);
		List<Vector2> inputList = ms.process ();
		int listSize = inputList.Count;
		
		Vector2[] input = new Vector2[listSize];
		for (int i = 0; i < listSize; ++i) {
			input [i] = inputList [i];
		}
		
		// terminate vertices that don't add meaningful information
		input = RDP (input, Epsilon);

		return input;
	}

	private List<Vector2> process ()
	{
		List<Vector2> stackList = new List<Vector2> ();
		// Find starting pixel
		Vector2 startingPixel = getStartingPixel ();

		// rounding should be enough, but who knows (that's what the reference code did)
		int posX = Mathf.FloorToInt (startingPixel.x);
		int posY = Mathf.FloorToInt (startingPixel.y);

		int directionX = 0;		
		int directionY = 0;
		
		int prevDirectionX = 0;
		int prevDirectionY = 0;

		bool done = false;
		while (!done) {
			// The square value is a bit mask of which of the four pixels around the corner are
			// opaque: 1 top-left, 2 top-right, 4 bottom-left and 8 bottom-right. Negative y is
			// treated as up.
			switch (getSquareValue (posX, posY)) {
			case 1:
			case 5:
			case 13:
				// going up
				directionX = 0;
				directionY = -1;
				break;
			case 8:
			case 10:
			case 11:
				// going down
				directionX = 0;
				directionY = 1;
				break;
			case 4:
			case 12:
			case 14:
				// going left
				directionX = -1;
				directionY = 0;
				break;
			case 2:
			case 3:
			case 7:
				// going right
				directionX = 1;
				directionY = 0;
				break;					
			// Value 6 has opaque top-right and bottom-left; the previous step picks the turn that
			// keeps tracing the same region. Value 9 is the mirrored case.
			case 6:
				if (prevDirectionX == 0 && prevDirectionY == -1) {
					// comming from top going left
					directionX = -1;
					directionY = 0;
				} else {
					// comming from bottom going right
					directionX = 1;
					directionY = 0;
				}
				break;
			case 9:
				if (prevDirectionX == 1 && prevDirectionY == 0) {
					// comming from right going up
					directionX = 0;
					directionY = -1;
				} else {
					// comming from left going down
					directionX = 0;
					directionY = 1;
				}
				break;
			}
			
			posX += directionX;
			posY += directionY;
			
			// Each step appends the new position, so the start point is added last when the loop
			// closes.
			stackList.Add (new Vector2 (posX, posY));
			
			prevDirectionX = directionX;
			prevDirectionY = directionY;
			
			if (Mathf.Approximately (posX, startingPixel.x) && Mathf.Approximately (posY, startingPixel.y)) {
				done = true;
			}
		}
		return stackList;
	}

	private Vector2 getStartingPixel ()
	{
		for (int x = mStartX; x < mStartX + mWidth; ++x) {
			for (int y = mStartY; y < mStartY + mHeight; ++y) {
				// Columns are scanned left to right and each from the top, so the start is the
				// topmost opaque pixel of the leftmost column that has one.
				if (mPixels [y * mTotalWidth + x].a >= Tolerance) {
					return new Vector2 (x, y);
				}
			}
		}

		return Vector2.zero;
	}

	private int getSquareValue (int pX, int pY)
	{
		int sv = 0;
		
		//------------------------------------------
		// checking top left color
		//------------------------------------------
		if (getAlphaValue (pX - 1, pY - 1) >= Tolerance)
			sv++;

		//------------------------------------------
		// checking top right color
		//------------------------------------------
		if (getAlphaValue (pX, pY - 1) >= Tolerance)
			sv += 2;

		//------------------------------------------
		// checking bottom left color
		//------------------------------------------
		if (getAlphaValue (pX - 1, pY) >= Tolerance)
			sv += 4;

		//------------------------------------------
		// checking bottom right color
		//------------------------------------------
		if (getAlphaValue (pX, pY) >= Tolerance)
			sv += 8;

		return sv;
	}

	private float getAlphaValue (int x, int y)
	{
		// make it transparent out of bounds
		if (x < mStartX || x >= mStartX + mWidth || y < mStartY || y >= mStartY + mHeight)
			return 0f;
		
		return mPixels [y * mTotalWidth + x].a;
	}
	
	/// <summary>
	/// Finds the interior point farthest from the line through the two endpoints. Beyond epsilon,
	/// the list splits at that point, each half recurses and the results join; otherwise only the
	/// endpoints remain. Example: (0,0), (5,1), (10,0) with epsilon 5 becomes (0,0), (10,0).
	/// </summary>
	private static Vector2[] RDP (Vector2[] v, float epsilon)
	{
		// Find the point with the maximum distance
		Vector2 startV = v [0];
		Vector2 endV = v [v.Length - 1];

		if (v.Length < 3) {
			return v;
		}

		int index = -1;
		float distance = 0;
		
		for (int i = 1; i < v.Length - 1; ++i) {
			float d = findPerpendicularDistance (v [i], startV, endV);
			if (d > distance) {
				distance = d;
				index = i;
			}
		}
		
		// reduce
		if (distance > epsilon) {
			// Recursive call
			Vector2[] segment1 = new Vector2[index + 1];
			Vector2[] segment2 = new Vector2[v.Length - index];

			for (int i = 0; i <= index; ++i) {
				segment1 [i] = v [i];
			}
			for (int i = index; i < v.Length; ++i) {
				segment2 [i - index] = v [i];
			}

			Vector2[] result1 = RDP (segment1, epsilon);
			Vector2[] result2 = RDP (segment2, epsilon);

			// Build the result list
			Vector2[] finalResult = new Vector2[result1.Length + result2.Length];

			for (int i = 0; i < result1.Length; ++i) {
				finalResult [i] = result1 [i];
			}
			for (int i = 0; i < result2.Length; ++i) {
				finalResult [i + result1.Length] = result2 [i];
			}

			return finalResult;
		} else {
			return new Vector2[]{ startV, endV };
		}
	}

	private static float findPerpendicularDistance (Vector2 p, Vector2 p1, Vector2 p2)
	{
		// Distance to the infinite line through p1 and p2; a vertical line is handled apart to
		// avoid dividing by zero. Example: p (10,0) and the line through (0,0) and (10,10) give 10
		// / sqrt 2, about 7.07.
		if (p1.x == p2.x) {
			return Mathf.Abs (p.x - p1.x);
		} else {
			float slope = (p2.y - p1.y) / (p2.x - p1.x);
			float intercept = p1.y - (slope * p1.x);
			return Mathf.Abs (slope * p.x - p.y + intercept) / Mathf.Sqrt (Mathf.Pow (slope, 2.0f) + 1.0f);
		}
	}
}
