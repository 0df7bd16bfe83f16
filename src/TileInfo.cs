/*
 * Per-tile data attached by GridInfo.CreateTile: the grid coordinates, the tile type name, and
 * whether the tile is a placeholder that can still be built on (IsActive).
 */
using UnityEngine;

public class TileInfo : MonoBehaviour
{
    [SerializeField]
    bool isActive;
    public bool IsActive { get { return isActive; } set { isActive = value; } }

    public int column;
    public int row;

    public string TileType = string.Empty;

    public TileInfo(int columnNumber, int rowNumber)
    {
        this.column = columnNumber;
        this.row = rowNumber;
    }

    public void SetTileInfo(int columnNumber, int rowNumber)
    {
        this.column = columnNumber;
        this.row = rowNumber;
    }
    
}
