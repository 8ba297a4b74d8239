/*
 * Turns a 2D outline into a textured, collidable mesh and splits such shapes along a world-space
 * line. Outline points sit in a space offset by mTextureOffset from the transform. Vertices add
 * that offset back, UVs divide the raw point by the texture size, and Triangulator supplies the
 * triangles. A successful cut gives this shape one piece and a new SpriteMesh the other, then
 * repeats on the direct child SpriteMeshes, re-parenting each piece by the side of the line it
 * falls on. Area, centroid and intersection queries walk the same parent/child tree.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class SpriteMesh : MonoBehaviour {
	
	protected Texture2D mTexture;
	
	/// <summary>
	/// A polygon corner. cutStart marks the edge back to the previous corner as made by a cut, and
	/// cutEnd marks the edge on to the next corner; createEdges draws only those edges.
	/// </summary>
	public struct PointInfo
	{
		public Vector2 v;
		public bool cutStart;
		public bool cutEnd;
	}
	
	/// <summary>
	/// A crossing of the cut line with the edge from corner idx1 to corner idx2, at point.
	/// </summary>
	private struct LineInfo
	{
		public int idx1;
		public int idx2;
		public Vector2 point;
	}
	
	protected PointInfo[] mShapePoints;
	
	protected GameObject mEdge = null;
	protected GameObject mOutsideEdge = null;
	
	public static Color CutColor = new Color(1, 1, 1, 1), EdgeColor = new Color(1, 0, 0, 1);
	
	protected Vector2 mTextureSize;
	protected Vector3 mTextureOffset;
	
	protected bool mFlipped = false;
	protected Vector2 mFlipCenter;
	

	public static SpriteMesh create(Texture2D texture, Vector2[] points, Vector2 textureSize, Vector2 textureOffset)
	{
		int i;
				
		int n = points.Length;
		PointInfo[] fPoints = new PointInfo[n];
		for(i=0; i<n; ++i)
		{
			PointInfo info = new PointInfo();
			info.v = points[i];
			info.cutStart = info.cutEnd = false;
			fPoints[i] = info;
		}
		return create(texture, fPoints, textureSize, textureOffset);
	}
	
	/// <summary>
	/// Only stores state; the mesh is built when Start calls reCreate, so every field must be set
	/// before then.
	/// </summary>
	protected static SpriteMesh create(Texture2D texture, PointInfo[] points, Vector2 textureSize, Vector2 textureOffset)
	{
		GameObject root = new GameObject();
		SpriteMesh spriteMesh = root.AddComponent<SpriteMesh>();
		root.AddComponent<MeshFilter>();
		root.AddComponent<MeshRenderer>();
		root.AddComponent<MeshCollider>();
		
		spriteMesh.mTexture = texture;
		spriteMesh.mShapePoints = points;
		spriteMesh.mTextureSize = textureSize;
		spriteMesh.mTextureOffset = textureOffset;
		
		spriteMesh.mFlipped = false;
		
		return spriteMesh;
	}
	
	// Use this for initialization
	void Start () {
		reCreate();
	}
	
	/// <summary>
	/// On a change of state, mirrors every point's y about the bounding-box centre. createMesh
	/// mirrors y back when computing UVs, so the texture is sampled from the unmirrored coordinates.
	/// </summary>
	public void setFlipped(bool flipped)
	{
		if(flipped == mFlipped)
			return;
		mFlipped = flipped;
		// Mirroring about the bounding-box centre maps the box onto itself, so the centre is the
		// same before and after. The mesh keeps its old shape until reCreate runs, either in Start
		// or after a cut.
		mFlipCenter = getPointsCenter(mShapePoints);
		
		for(int i=0; i<mShapePoints.Length; ++i)
		{
			mShapePoints[i].v.y = mFlipCenter.y * 2 - mShapePoints[i].v.y;
		}
	}
	
	public bool isFlipped()
	{
		return mFlipped;
	}
	
	public void outlineMesh()
	{
		createEdges();
		createOutsideEdges();
	}
	
	protected void reCreate()
	{
		GetComponent<Renderer>().material = (Material)Resources.Load("SpriteMeshMaterial");
		GetComponent<Renderer>().material.SetTexture("_MainTex", mTexture);
		GetComponent<Renderer>().material.SetColor("_Color", Color.white);
		GetComponent<Renderer>().material.SetColor("_SpecColor", Color.white);
		GetComponent<Renderer>().material.SetColor("_Emission", Color.white);
		GetComponent<Renderer>().material.SetColor("_ReflectColor", Color.white);
		
		Mesh mesh = createMesh(mShapePoints);
		
		GetComponent<MeshFilter>().mesh = mesh;
		// The collider gets the same mesh, so hits match the visible outline after each cut.
		GetComponent<MeshCollider>().sharedMesh = mesh;
	}
	
	private Mesh createMesh(PointInfo[] points)
	{
		int n = points.Length;
		
		Vector2[] vertices = new Vector2[n];
		for(int i=0; i<n; ++i)
		{
			vertices[i] = points[i].v;
		}
		
		Triangulator triangulator = new Triangulator(vertices);
		int[] indices = triangulator.Triangulate();
		
		Vector3[] points3 = new Vector3[n];
		Vector2[] uvs = new Vector2[n];
		Vector3[] normals = new Vector3[n];
		Color[] colors = new Color[n];
		
		for(int i=0; i<n; ++i)
		{
			points3[i] = new Vector3(points[i].v.x + mTextureOffset.x, points[i].v.y + mTextureOffset.y, 0);
			// Example: a point (64, 32) with texture size (128, 128) gets UV (0.5, 0.25). When
			// flipped with a centre y of 50, a stored y of 30 is sampled as 70, the y it had
			// before mirroring.
			uvs[i] = new Vector2(points[i].v.x / mTextureSize.x, 
				(mFlipped ? mFlipCenter.y * 2 - points[i].v.y : points[i].v.y) / mTextureSize.y);
			normals[i] = new Vector3(0, 0, -1f);
			colors[i] = new Color(1, 1, 1, 1);
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = points3;
		mesh.triangles = indices;
		mesh.uv = uvs;
		mesh.normals = normals;
		mesh.colors = colors;
		mesh.RecalculateBounds();
		
		return mesh;
	}
	
	private void createEdges()
	{
		if(mEdge != null)
			Destroy(mEdge);
		
		mEdge = new GameObject();
		mEdge.transform.parent = transform;
		mEdge.transform.localPosition = Vector3.zero;
		mEdge.transform.localRotation = Quaternion.identity;
		
		MeshFilter filter = mEdge.AddComponent<MeshFilter>();
		mEdge.AddComponent<MeshRenderer>();
		
		mEdge.GetComponent<Renderer>().material = (Material)Resources.Load("edge_material");
		
		int np1 = mShapePoints.Length;
		
		Vector3[] points = new Vector3[np1];
		Vector3[] normals = new Vector3[np1];
		Color[] colors = new Color[np1];
		List<int> indices = new List<int>();
		
		for(int i=0; i<np1; ++i)
		{
			// A z of -0.1 moves the cut lines off the sprite's plane toward -z, the side the
			// normals face.
			points[i] = new Vector3(mShapePoints[i].v.x + mTextureOffset.x, mShapePoints[i].v.y + mTextureOffset.y, -0.1f);
			colors[i] = CutColor;
			normals[i] = new Vector3(0, 0, -1f);
				
			// Each flag adds one segment. With 5 corners, cutStart on corner 0 links it to corner
			// 4, and cutEnd on corner 4 links corner 4 back to 0.
			if(mShapePoints[i].cutStart)
			{
				indices.Add(i);
				indices.Add((i + np1 - 1) % np1);
			}
			if(mShapePoints[i].cutEnd)
			{
				indices.Add(i);
				indices.Add((i + 1) % np1);
			}
		}
		
		filter.mesh = new Mesh();
		filter.mesh.vertices = points;
		filter.mesh.SetIndices(indices.ToArray(), MeshTopology.Lines, 0);
		filter.mesh.normals = normals;
		filter.mesh.colors = colors;
		filter.mesh.RecalculateBounds();
	}
	
	private void createOutsideEdges()
	{
		if(mOutsideEdge != null)
			Destroy(mOutsideEdge);
		
		mOutsideEdge = new GameObject();
		mOutsideEdge.transform.parent = transform;
		mOutsideEdge.transform.localPosition = Vector3.zero;
		mOutsideEdge.transform.localRotation = Quaternion.identity;
		
		MeshFilter filter = mOutsideEdge.AddComponent<MeshFilter>();
		mOutsideEdge.AddComponent<MeshRenderer>();
		
		mOutsideEdge.GetComponent<Renderer>().material = (Material)Resources.Load("edge_outside_material");
		
		int np1 = mShapePoints.Length;
		
		Vector3[] points = new Vector3[np1];
		Vector3[] normals = new Vector3[np1];
		Color[] colors = new Color[np1];
		// One extra index repeats corner 0 so the strip closes: 4 corners give 0, 1, 2, 3, 0.
		int[] indices = new int[np1+1];
		
		for(int i=0; i<np1; ++i)
		{
			points[i] = new Vector3(mShapePoints[i].v.x + mTextureOffset.x, mShapePoints[i].v.y + mTextureOffset.y, 0.1f);
			colors[i] = EdgeColor;
			normals[i] = new Vector3(0, 0, -1f);
			
			indices[i] = i;
		}
		indices[np1] = 0;
		
		filter.mesh = new Mesh();
		filter.mesh.vertices = points;
		filter.mesh.SetIndices(indices, MeshTopology.LineStrip, 0);
		filter.mesh.normals = normals;
		filter.mesh.colors = colors;
		filter.mesh.RecalculateBounds();
	}
	
	public Texture2D getTexture()
	{
		return mTexture;
	}

	/// <summary>
	/// Adds the areas of the SpriteMesh components directly below this object, each with its own
	/// children, to this shape's own signed area.
	/// </summary>
	public float getArea()
	{
		float area = getPointsArea(mShapePoints);
		
		SpriteMesh[] sms = GetComponentsInChildren<SpriteMesh>();
		foreach (SpriteMesh sm in sms) {
			if(sm != this && sm.transform.parent == transform)
				area += sm.getArea();
		}
		
		return area;
	}
	
	/// <summary>
	/// Signed shoelace area that pairs each corner q with corner q - 1. The sign is positive for
	/// clockwise outlines: the square (0,0), (1,0), (1,1), (0,1), listed counter-clockwise, gives
	/// -1.
	/// </summary>
	private static float getPointsArea(PointInfo[] points)
	{
		int n = points.Length;
		float area = 0;
        for (int q = (n - 1); q >= 0; q--)
        {
            area += (points[q].v.x * points[(q + n - 1) % n].v.y) - (points[q].v.y * points[(q + n - 1) % n].v.x);
        }
        return area * 0.5f;
	}
	
	public List<SpriteMesh> cut(Vector3 startPos, Vector3 endPos)
	{
		return cut(startPos, endPos, true, false);
	}
	
	/// <summary>
	/// Returns the new pieces made at this level and any shape found on the far side of the line,
	/// for the caller to re-parent. thisLeft is read only on recursive passes, where it names the
	/// side of the line the parent's kept piece lies on.
	/// </summary>
	private List<SpriteMesh> cut(Vector3 startPos, Vector3 endPos, bool firstPass, bool thisLeft)
	{
		PointInfo[] pointsA, pointsB;
		SpriteMesh smB = null;
		List<SpriteMesh> removeSM = new List<SpriteMesh>();
		
		if(cut(startPos, endPos, out pointsA, out pointsB))
		{
			if(firstPass)
			{
				float areaA = getPointsArea(pointsA);
				float areaB = getPointsArea(pointsB);
				
				// Compares signed areas, so which piece counts as larger follows getPointsArea's
				// sign convention.
				if(areaA > areaB)
				{
					mShapePoints = pointsA;
					smB = create(mTexture, pointsB, mTextureSize, mTextureOffset);
				}
				else
				{
					mShapePoints = pointsB;
					smB = create(mTexture, pointsA, mTextureSize, mTextureOffset);
				}
			}
			else
			{
				Vector3 centroidA = transform.TransformPoint(getPointsCentroid(pointsA));
				
				// On recursive passes, the piece on the same side as the parent's kept piece stays
				// on this object.
				if(isLeft(startPos, endPos, centroidA) == thisLeft)
				{
					mShapePoints = pointsA;
					smB = create(mTexture, pointsB, mTextureSize, mTextureOffset);
				}
				else
				{
					mShapePoints = pointsB;
					smB = create(mTexture, pointsA, mTextureSize, mTextureOffset);
				}
			}
			
			reCreate();
			
			smB.transform.parent = transform;
			smB.transform.position = transform.position;
			smB.transform.rotation =  transform.rotation;
			smB.mFlipped = mFlipped;
			smB.mFlipCenter = mFlipCenter;
			
			removeSM.Add(smB);
		}
		else if(!firstPass)
		{
			Vector3 centroid = transform.TransformPoint(getPointsCentroid(mShapePoints));
			// An uncut child lying wholly on the far side is returned, so the caller can move it
			// under its own new piece.
			if(isLeft(startPos, endPos, centroid) != thisLeft)
				removeSM.Add(this);
		}
		
		if(firstPass)
		{
			// Taken after the points were replaced, so on the top call thisLeft is the side of the
			// kept piece; it is then passed to every child.
			Vector3 centroid = transform.TransformPoint(getPointsCentroid(mShapePoints));
			thisLeft = isLeft(startPos, endPos, centroid);
		}
		
		// Every SpriteMesh directly below this one is cut too, and cuts its own children. Each result
		// is then parented to this shape or to smB, depending on which side of the line its centroid
		// falls.
		SpriteMesh[] sms = System.Array.FindAll(GetComponentsInChildren<SpriteMesh>(), s => s.transform.parent == transform);
		foreach (SpriteMesh sm in sms) {
			// GetComponentsInChildren includes this object, and smB was parented here above, so
			// both must be skipped.
			if(sm == this || sm == smB)
				continue;
			
			List<SpriteMesh> smsResults = sm.cut(startPos, endPos, false, thisLeft);
			foreach (SpriteMesh r in smsResults) {
				if(r.transform.parent == null)
				{
					r.transform.parent = sm.transform;
					r.transform.position = sm.transform.position;
					r.transform.rotation = sm.transform.rotation;
				}
				Vector3 rc = r.transform.TransformPoint(r.getPointsCentroid(r.mShapePoints));
				bool rleft = isLeft(startPos, endPos, rc);
				// The child a result came from goes to the opposite side. When this shape was not
				// cut there is no smB, so the far-side object is returned to the caller instead.
				if(rleft == thisLeft)
				{
					r.transform.parent = transform;
					if(smB != null)
						sm.transform.parent = smB.transform;
					else
						removeSM.Add(sm);
				}
				else
				{
					sm.transform.parent = transform;
					if(smB != null)
						r.transform.parent = smB.transform;
					else
						removeSM.Add(r);
				}
			}
		}
		
		return removeSM;
	}
	
	protected bool cut(Vector3 startPos, Vector3 endPos,
		               out PointInfo[] pointsA, out PointInfo[] pointsB)
	{
		pointsA = pointsB = null;
		
		// Converts the world line into point space: local to this transform, minus mTextureOffset.
		Vector3 localStartPos = transform.InverseTransformPoint(startPos) - mTextureOffset;
		Vector3 localEndPos = transform.InverseTransformPoint(endPos) - mTextureOffset;
		
		List<LineInfo> intersections = new List<LineInfo>();
		
		int n = mShapePoints.Length; 
		for(int i=0; i<n; ++i)
		{
			Vector3 p1 = mShapePoints[i].v;
			Vector3 p2 = mShapePoints[(i + 1) % n].v;
			
			Vector3 iPoint;
			
			if(!LineIntersectionPoint(localStartPos, localEndPos, p1, p2, out iPoint))
				continue;
			
			// Rejects a crossing that lies outside either the edge's or the line's bounding box,
			// each box widened by 0.1 on every side.
			if(Mathf.Min(p1.x, p2.x) > iPoint.x + 0.1f || Mathf.Max(p1.x, p2.x) < iPoint.x - 0.1f ||
			   Mathf.Min(p1.y, p2.y) > iPoint.y + 0.1f || Mathf.Max(p1.y, p2.y) < iPoint.y - 0.1f ||
				Mathf.Min(localStartPos.x, localEndPos.x) > iPoint.x + 0.1f || Mathf.Max(localStartPos.x, localEndPos.x) < iPoint.x - 0.1f ||
				Mathf.Min(localStartPos.y, localEndPos.y) > iPoint.y + 0.1f || Mathf.Max(localStartPos.y, localEndPos.y) < iPoint.y - 0.1f)
				continue;
			
			// A hit on an edge's start corner is dropped because the previous edge, which ends at
			// that corner, already records it; a line through a corner therefore counts once.
			if(Mathf.Approximately(p1.x, iPoint.x) && Mathf.Approximately(p1.y, iPoint.y))
				continue;
			
			LineInfo line = new LineInfo();
			line.idx1 = i;
			line.idx2 = (i+1) % n;
			line.point = iPoint;
			intersections.Add(line);
		}
		
		// Needs an even, non-zero number of crossings; a line that ends inside the shape gives an
		// odd count and no cut.
		if(intersections.Count <= 0 || intersections.Count % 2 != 0)
			return false;
		
		List<PointInfo> newPointsA = new List<PointInfo>();
		List<PointInfo> newPointsB = new List<PointInfo>();
		
		bool usePointsA = false;
		
		n = intersections.Count;
		// Crossings are in edge order around the outline and alternate between the two outputs.
		// For a square with hits on edge 0 (corner 0 to 1) and edge 2 (corner 2 to 3), A becomes
		// hit0, 1, 2, hit1 and B becomes hit1, 3, 0, hit0. With four crossings, each array joins
		// two such runs.
		for(int i=0; i<n; ++i)
		{
			List<PointInfo> newPoints;
			if(usePointsA)
				newPoints = newPointsB;
			else
				newPoints = newPointsA;
			
			int idx = newPoints.Count;
			
			PointInfo pointStart = new PointInfo();
			pointStart.v = intersections[i].point;
			pointStart.cutStart = true;
			// The segment from the hit on to the next corner is part of the old edge, so it keeps
			// that edge's cut flag; pointEnd below does the same for the segment ending at its
			// hit.
			pointStart.cutEnd = mShapePoints[intersections[i].idx1].cutEnd;
			newPoints.Add(pointStart);
			
			for(int j=intersections[i].idx2; j != intersections[(i+1) % n].idx1; j = (j+1) % mShapePoints.Length)
			{
				newPoints.Add(mShapePoints[j]);
			}
			
			newPoints.Add(mShapePoints[intersections[(i+1) % n].idx1]);
			
			PointInfo pointEnd = new PointInfo();
			pointEnd.v = intersections[(i+1) % n].point;
			pointEnd.cutStart = mShapePoints[intersections[(i+1) % n].idx2].cutStart;
			pointEnd.cutEnd = true;
			newPoints.Add(pointEnd);
			
			usePointsA = !usePointsA;
		}
		
		pointsA = newPointsA.ToArray();
		pointsB = newPointsB.ToArray();
		
		return true;
	}
	
	/// <summary>
	/// Centre of the points' bounding box; empty input gives the origin.
	/// </summary>
	private static Vector3 getPointsCenter(PointInfo[] points)
	{
		int n = points.Length;
		
		if(n <= 0)
			return Vector3.zero;
		
		Vector2 min = points[0].v;
		Vector2 max = points[0].v;
		
		for(int i=1; i<n; ++i)
		{
			min.x = Mathf.Min(min.x, points[i].v.x);
			min.y = Mathf.Min(min.y, points[i].v.y);
			max.x = Mathf.Max(max.x, points[i].v.x);
			max.y = Mathf.Max(max.y, points[i].v.y);
		}
		
		return new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, 0);
	}

	protected struct AreaCentroid {
		public float area;
		public Vector3 centroid;
	}
	
	/// <summary>
	/// Area-weighted mean of the world centroids of this shape and all nested SpriteMeshes,
	/// returned in this transform's local space. Example: areas 2 and 6 with centroids at x 0 and 4
	/// give (2*0 + 6*4) / 8 = 3.
	/// </summary>
	public Vector3 getCentroid()
	{
		List<AreaCentroid> acList = new List<AreaCentroid>();
		getAreaAndCentroid(acList);
		
		float area = getArea();
		
		Vector3 centroid = Vector3.zero;
		foreach (AreaCentroid ac in acList) {
			centroid += ac.area * ac.centroid;
		}
		centroid /= area;
		
		return transform.InverseTransformPoint(centroid);
	}
	
	protected void getAreaAndCentroid(List<AreaCentroid> list)
	{
		AreaCentroid areaCentroid = new AreaCentroid();
		areaCentroid.area = getPointsArea(mShapePoints);
		areaCentroid.centroid = transform.TransformPoint(getPointsCentroid(mShapePoints));
		list.Add(areaCentroid);
		
		// Only direct children are visited, and each adds its own subtree, so every descendant is
		// listed once.
		SpriteMesh[] sms = GetComponentsInChildren<SpriteMesh>();
		foreach (SpriteMesh sm in sms) {
			if(sm == this || sm.transform.parent != transform)
				continue;
			sm.getAreaAndCentroid(list);
		}
	}
	
	/// <summary>
	/// Polygon centroid: each edge term a = x_i*y_(i+1) - x_(i+1)*y_i weights the sums of the
	/// edge's endpoints, and the totals are divided by 6 times the area. The square (0,0), (2,0),
	/// (2,2), (0,2) gives terms 0, 4, 4, 0, area 4 and centroid (1, 1). The result includes
	/// mTextureOffset, matching vertex positions.
	/// </summary>
	private Vector3 getPointsCentroid(PointInfo[] points)
	{
		Vector3 centroid = Vector3.zero;
		float totalArea = 0;
		
		int n = points.Length;
		for (int i = 0; i < n; i++)
	    {
		    float pix = points[i].v.x;
		    float piy = points[i].v.y;
		    float pi1x = points[(i + 1) % n].v.x;
		    float pi1y = points[(i + 1) % n].v.y;
		
		    float a = (pix * pi1y) - (pi1x * piy);
		    totalArea += a;
			centroid.x += (pix + pi1x) * a;
			centroid.y += (piy + pi1y) * a;
		}
		
		// With zero or NaN area the division is skipped, avoiding a divide by zero.
		if(!float.IsNaN(totalArea) && !Mathf.Approximately(totalArea, 0))
		{
			totalArea *= 0.5f;
			centroid.x /= 6.0f * totalArea;
			centroid.y /= 6.0f * totalArea;
			
			centroid += mTextureOffset;
		}
		
		return centroid;
	}
	
	/// <summary>
	/// Uses the z of the cross product (start - pos) x (end - pos), which is positive when pos is
	/// left of the direction from start to end. Start (0,0), end (1,0) and pos (0,1) give 1, so the
	/// result is true; points on the line give false.
	/// </summary>
	private bool isLeft(Vector3 startPos, Vector3 endPos, Vector3 pos)
	{
		float x1 = startPos.x - pos.x;
		float y1 = endPos.y - pos.y;
		float y2 = startPos.y - pos.y;
		float x2 = endPos.x - pos.x;
		
		return (x1 * y1 - y2 * x2) > 0;
	}
	
	public bool isIntersectedByLine(Vector3 startPos, Vector3 endPos)
	{
		if(checkForLineIntersection(startPos, endPos))
			return true;
		
		SpriteMesh[] sms = GetComponentsInChildren<SpriteMesh>();
		foreach (SpriteMesh sm in sms) {
			if(sm == this)
				continue;
			if(sm.isIntersectedByLine(startPos, endPos))
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Same test as the cut's, but with exact bounds, no 0.1 margin and no corner skip; it stops at
	/// the first crossing.
	/// </summary>
	private bool checkForLineIntersection(Vector3 startPos, Vector3 endPos)
	{
		Vector3 localStartPos = transform.InverseTransformPoint(startPos) - mTextureOffset;
		Vector3 localEndPos = transform.InverseTransformPoint(endPos) - mTextureOffset;
		
		int n = mShapePoints.Length; 
		for(int i=0; i<n; ++i)
		{
			Vector3 p1 = mShapePoints[i].v;
			Vector3 p2 = mShapePoints[(i + 1) % n].v;
			
			Vector3 iPoint;
			
			if(!LineIntersectionPoint(localStartPos, localEndPos, p1, p2, out iPoint))
				continue;
			
			if(Mathf.Min(p1.x, p2.x) <= iPoint.x && Mathf.Max(p1.x, p2.x) >= iPoint.x &&
			   Mathf.Min(p1.y, p2.y) <= iPoint.y && Mathf.Max(p1.y, p2.y) >= iPoint.y &&
			   Mathf.Min(localStartPos.x, localEndPos.x) <= iPoint.x && Mathf.Max(localStartPos.x, localEndPos.x) >= iPoint.x &&
			   Mathf.Min(localStartPos.y, localEndPos.y) <= iPoint.y && Mathf.Max(localStartPos.y, localEndPos.y) >= iPoint.y )
				return true;
		}
		
		return false;
	}
}
