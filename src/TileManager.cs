/*
 * Holds the scroll speed, direction, tree colour and despawn point that tiles read through the
 * static Instance, and places tiles taken from a BackgroundPool. Start waits until the pool is
 * ready and then places the first tile at startT; each tile then spawns its own successor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public static TileManager Instance;

    public Color treeColor;

    public BackgroundPool pool;
    
    public Transform startT;
    public Transform despawnT;

    public float speed;

    public Vector3 direction = Vector3.left;

    public void SpawnNextTile(Vector3 pos)
    {
        TileObject t = pool.GetNext();
        t.transform.position = pos;
    }
    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        // Clearing the reference means tiles cannot reach a destroyed manager through Instance.
        Instance = null;
    }
    IEnumerator Start()
    {
        yield return new WaitUntil(() => pool.IsReady);

        SpawnNextTile(startT.position);
    }
}
