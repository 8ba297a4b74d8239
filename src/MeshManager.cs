using System.Collections.Generic;
using UnityEngine;

/*
    Container and wrapper for a list of SpriteMesh objects
*/
public class MeshManager
{
    public MeshManager(GameObject meshParent)
	{
        // Store the parent that will become the parent of new Meshes
        mMeshParent = meshParent;
        // Create a new list of Meshes
        mMeshes = new List<SpriteMesh>();
    }

    // Add a new SpriteMesh to the list
    public void addSpriteMesh(SpriteMesh mesh)
    {
        mMeshes.Add(mesh);
    }

    // Cut all the registered meshes with a line
    public bool cut(Vector3 startPos, Vector3 endPos)
    {
        // Get the number of registered meshes
        int count = mMeshes.Count;
        bool anyCut = false;

        // Cut every mesh individually
        for(int i=count-1; i>=0; --i)
        {
            SpriteMesh toCut = mMeshes[i];
            // Check if the mesh intersects the cutting line before
            if(toCut.isIntersectedByLine(startPos, endPos))
            {
                // Execute the cut, return the added mesh objects
                List<SpriteMesh> addMeshes = toCut.cut(startPos, endPos);
                // Add the new meshes to the list and attach them to the mesh parent
                foreach(var addMesh in addMeshes)
                {
                    addMesh.transform.parent = mMeshParent.transform;
                    addSpriteMesh(addMesh);
                }

                // A mesh crossed by the line that yields no pieces does not count as cut.
                anyCut = anyCut || addMeshes.Count > 0;
            }
        }

        return anyCut;
    }

    // Returns whether the managed Meshes intersects with the given line
    public bool intersectsLine(Vector3 startPos, Vector3 endPos)
    {
        foreach(var mesh in mMeshes)
        {
            if(mesh.isIntersectedByLine(startPos, endPos))
            {
                return true;
            }
        }
        return false;
    }

    // Get the area of all registered meshes (World units squared)
    public float getTotalArea()
    {
        float area = 0;
        foreach(var mesh in mMeshes)
        {
            area += mesh.getArea();
        }
        return area;
    }

    // Get the number of processed meshes
    public int getMeshCount()
    {
        return mMeshes.Count;
    }

    // Return the mesh object at a specific index
    public SpriteMesh getMeshAt(int index)
    {
        // No bounds check; index must be in 0..getMeshCount()-1.
        return mMeshes[index];
    }

    // Destroy the mesh objects and remove them from the list
    public void clear()
    {
        for(int i=mMeshes.Count-1; i>=0; --i)
        {
            // Object.Destroy is deferred to the end of the frame, so the list is cleared right
            // after rather than relying on the objects vanishing.
            Object.Destroy(mMeshes[i].gameObject);
        }
        mMeshes.Clear();
    }

    // Instance members
    GameObject mMeshParent;
    List<SpriteMesh> mMeshes;
}
