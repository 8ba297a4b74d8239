using UnityEngine;

/// <summary>
/// Counts the waves and puts the next shape on the pan as sprite meshes.
/// </summary>
public class WaveManager : MonoBehaviour
{
    // Sprite prefabs with a tk2dSprite, taken in turn by the waves
    public GameObject[] _shapes;

    private int mWaveCount;

    public void restart()
    {
        mWaveCount = 0;
    }

    public int getWaveCount()
    {
        return mWaveCount;
    }

    public void startNextWave(GameObject pan, Vector3 panOffset, MeshManager meshManager)
    {
        meshManager.clear();

        GameObject shape = (GameObject)Instantiate(_shapes[mWaveCount % _shapes.Length]);
        ++mWaveCount;
        shape.transform.position = pan.transform.position + panOffset;

        GameController game = GetComponent<GameController>();
        SpriteMesh mesh = game.createSpriteMesh(shape.GetComponent<tk2dSprite>(), shape);
        game.createMeshHierarchy(shape, mesh);

        // The meshes take the sprite's place, so the copy is no longer needed.
        Destroy(shape);

        mesh.transform.parent = pan.transform;
        meshManager.addSpriteMesh(mesh);
    }
}
