/*
 * Holds one planet's tiles in a plain list and finds them by a linear search on column, then row.
 * AddToMap doesn't check for duplicates, so callers test CheckIfTileInMap first.
 */
using System.Collections.Generic;
using UnityEngine;


public class Map
{

    public int MapNumber { get; set; }
    List<TileInfo> map = new List<TileInfo>();
    int mapNumber;

    public bool GetTile(int column, int row, out TileInfo tile)
    {
        for (int i = 0; i < map.Count; i++)
        {
            if(map[i].column != column)
            {
                continue;
            }
            if(map[i].row == row)
            {
                tile = map[i];
                return true;
            }
        }
        // On a miss, tile is null and false is returned, so callers must check the result before
        // using tile.
        tile = null;
        return false;
    }

    public void AddToMap(TileInfo tileInfo)
    {
        map.Add(tileInfo);
    }

    public bool CheckIfTileInMap(int column, int row)
    {
        for (int i = 0; i < map.Count; i++)
        {
            if (map[i].column != column)
            {
                continue;
            }
            if (map[i].row == row)
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveTile(int column, int row)
    {
        for (int i = 0; i < map.Count; i++)
            {
            if (map[i].column != column)
            {
                continue;
            }
            if (map[i].row == row)
            {
                // GridInfo calls this before it re-creates a tile at the same coordinates.
                map.RemoveAt(i);
            }
        }
    }
}
