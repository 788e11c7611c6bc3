using System;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TestScript : MonoBehaviour
{
    public Tilemap tilemap;
    public Grid grid;

    // Start is called before the first frame update
    void Start()
    {
        grid = this.GetComponent<Grid>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3Int cellPosition = grid.WorldToCell(grid.WorldToLocal(mp));

            // Turns a world point into diamond tile indices. For example, (0.5, 0.25) gives tx = 1
            // and ty = 0. Both round down.
            double tx = 0.5 * (mp.y * 100.0f / 25.0 + mp.x * 100.0f / 50.0);
            double ty = 0.5 * (mp.y * 100.0f / 25.0 - mp.x * 100.0f / 50.0);

            cellPosition = new Vector3Int((int)Math.Floor(tx), (int)Math.Floor(ty), 0);
            tilemap.SetTile(cellPosition, null);
        }
    }
}
