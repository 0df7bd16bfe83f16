/*
 * Builds and grows the tile grid: Start measures the first prefab for cell spacing and seeds a Map
 * with a center tile ringed by placeholder tiles. When a placeholder is clicked with an affordable
 * type, ClickedOnTile swaps it for the built tile, rings that tile with new placeholders and asks
 * ResourceManager to level matching neighbours. Tiles are tracked in the Map at
 * gridMap[planetNumber], which CreateTile consults so no coordinate is filled twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridInfo : MonoBehaviour
{
    public ResourceManager resourceManager;

    /// <summary>
    /// GetTilePrefab reads this array by index: 0 is the placeholder and the fallback, 1 the
    /// center, 2 the mine and 3 the power station. Element 0 also sets the cell size.
    /// </summary>
    public GameObject[] tilePrefab;
    public List<Map> gridMap = new List<Map>();
    public int planetNumber;
    Vector3 size;

    public int gridMaxSize = 10;

    /// <summary>
    /// Eight (column, row) offsets around a cell, walked as a ring starting at (1, 0).
    /// ResourceManager.UpdateTiles reads them too.
    /// </summary>
    public int[,] tileNeighbors = new int[8, 2] { { 1, 0 }, { 1, -1 }, { 0, -1 }, { -1, -1 },
        { -1, 0 }, { -1, 1 }, { 0, 1 }, { 1, 1 }};

    void Start()
    {
        size = tilePrefab[0].transform.GetComponent<Renderer>().bounds.size;
        CreateNewGame();
    }

    private void CreateNewGame()
    {
        // Only one Map is added here, so planetNumber must index an existing entry of gridMap.
        gridMap.Add(new Map());
        CreateTile(0, 0, "CenterTile");
        CreateNeighbors(0, 0);
    }

    private void CreateTile(int column, int row, string tileType)
    {
        // Occupied cells and cells beyond gridMaxSize are skipped, so overlapping neighbour rings
        // never stack duplicate tiles.
        if (CheckIfTileExists(column, row) || !CheckIfTileInGrid(column, row, gridMaxSize))
        {
            return;
        }
        GameObject gameObjectToCreate = GetTilePrefab(tileType);
        // Cell (2, -1) is placed at (2 * size.x, -size.y), and z is fixed at -2.
        Vector3 position = new Vector3(column * size.x, row * size.y, -2f);
        var cloneTileObject = Instantiate(gameObjectToCreate, position, Quaternion.identity, transform) as GameObject;
        TileInfo tileInfo = cloneTileObject.AddComponent<TileInfo>();
        tileInfo.SetTileInfo(column, row);
        if (tileType == "ActiveTile")
        {
            tileInfo.IsActive = true;
        }
        tileInfo.TileType = tileType;
        cloneTileObject.name = "Tile[" + column + "|" + row + "]";
        cloneTileObject.tag = "Tile";

        gridMap[planetNumber].AddToMap(tileInfo);
    }

    private GameObject GetTilePrefab(string TileType)
    {
        if (TileType == "ActiveTile")
        {
            return tilePrefab[0];
        }
        if (TileType == "CenterTile")
        {
            return tilePrefab[1];
        }
        if (TileType == "MineTile")
        {
            return tilePrefab[2];
        }
        if (TileType == "PowerStationTile")
        {
            return tilePrefab[3];
        }
        else
        {
            return tilePrefab[0];
        }
    }

    public bool ClickedOnTile(GameObject hitObject, int column, int row, string tileTypeToSet)
    {

        TileInfo tileInfo;
        bool tileExists = GetTile(column, row, out tileInfo);

        // CanIAffordTile deducts minerals and counts the tile, so it is evaluated last. The &&
        // keeps it from charging when the tile is missing or is not a placeholder.
        if (tileExists && tileInfo.IsActive && resourceManager.CanIAffordTile(tileTypeToSet))
        {
            // The old entry has to be removed first, because CreateTile refuses coordinates that
            // are already in the Map.
            gridMap[planetNumber].RemoveTile(column, row);

            Destroy(hitObject);
            CreateTile(column, row, tileTypeToSet);

            CreateNeighbors(column, row);
            resourceManager.UpdateTiles(column, row, tileTypeToSet);

            return true;
        }
        return false;
        
    }

    private bool GetTile(int column, int row, out TileInfo tile)
    {
        return gridMap[planetNumber].GetTile(column, row, out tile);
    }

    private void CreateNeighbors(int column, int row)
    {

        TileInfo clickedTile;
        if (!GetTile(column, row, out clickedTile))
        {
            return;
        }
        // Placeholders don't spread; only built tiles, including the center, get a ring of
        // neighbours.
        if(clickedTile.IsActive == true)
        {
            return;
        }

        for (int i = 0; i < tileNeighbors.GetLength(0); i++)
        {

            CreateTile(column + tileNeighbors[i, 0], row + tileNeighbors[i, 1], "ActiveTile");
        }
    }

    private bool CheckIfTileInGrid(int column, int row, int maxDistance)
    {
        // This is Manhattan distance: with gridMaxSize 10, (6, 4) passes and (6, 5) fails.
        return (Math.Abs(column) + Math.Abs(row) <= maxDistance);
    }

    private bool CheckIfTileExists(int column, int row)
    {
        return gridMap[planetNumber].CheckIfTileInMap(column, row);
    }

    public void PrintTileNeighbors(int column, int row)
    {
        string text = "Tile" + column + "_" + row + " neighbros: ";

        for(int i = 0; i < tileNeighbors.GetLength(0); i++)
        {
            text += "(" + (i + 1) + ") " + "Tile_" + (column + tileNeighbors[i, 0]) + "_" + (row + tileNeighbors[i, 1]) + " ";
        }

        Debug.Log(text);
    }

}
