/*
 * Moves a background tile by direction times speed each physics step and applies the manager's
 * tree colour every frame. When the tile's x reaches 0, it spawns the next tile to its right, and
 * it deactivates once it passes despawnT. All settings come from TileManager.Instance, so a
 * manager must be live.
 */
using UnityEngine;

public class TileObject : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public SpriteRenderer[] treeRenderers;

    public bool isStartTile;

    private bool nextTileSpawned;

    public float width
    {
        get { return (right.position - left.position).x; }
    }

    private float SPEED
    {
        get { return TileManager.Instance.speed; }
    }

    private Vector3 DIRECTION
    {
        get { return TileManager.Instance.direction; }
    }

    private Vector3 DESPAWN_POS
    {
        get { return TileManager.Instance.despawnT.position; }
    }
    public void SetAnim()       
    {
    }
    private void OnEnable()
    {
        // A pooled tile is reused, so the flag is reset on each enable to let it spawn a successor
        // again.
        nextTileSpawned = false;
    }
    void Update()
    {
        for (int i = 0; i < treeRenderers.Length; i++)
        {
            treeRenderers[i].color = TileManager.Instance.treeColor;
        }
        if (transform.position.x <= 0 && !nextTileSpawned)
        {
            // The 0.995 factor overlaps neighbours slightly; a tile 10 units wide places the next
            // one 9.95 units to its right.
            TileManager.Instance.SpawnNextTile(this.transform.position + Vector3.right * width * 0.995f);
            nextTileSpawned = true;
        }
        if (transform.position.x <= DESPAWN_POS.x)
        {
            gameObject.SetActive(false);
        }
    }
    void FixedUpdate()
    {
        // The step is not scaled by time, so speed is in units per physics step.
        transform.position += DIRECTION * SPEED;
    }
}
