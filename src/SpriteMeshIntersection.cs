using UnityEngine;

/// <summary>
/// Line helpers of SpriteMesh used by cut and checkForLineIntersection.
/// </summary>
public partial class SpriteMesh {
	
	/// <summary>
	/// Crossing point of the infinite lines a1-a2 and b1-b2 in x/y (z = 0). Returns false when
	/// they are parallel. Callers check the segments themselves.
	/// </summary>
	public static bool LineIntersectionPoint(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2, out Vector3 p)
	{
		p = Vector3.zero;
		
		float dax = a2.x - a1.x;
		float day = a2.y - a1.y;
		float dbx = b2.x - b1.x;
		float dby = b2.y - b1.y;
		
		float d = dax * dby - day * dbx;
		if(Mathf.Approximately(d, 0.0f))
			return false;
		
		float t = ((b1.x - a1.x) * dby - (b1.y - a1.y) * dbx) / d;
		p = new Vector3(a1.x + t * dax, a1.y + t * day, 0.0f);
		return true;
	}
}
