/*
 * Holds the mineral and energy stocks, the per-tile rates and the build counts. Update accrues
 * both stocks each frame, refreshes their labels, and loads the ending scene when minerals reach a
 * billion or energy drops below zero. GridInfo calls CanIAffordTile to charge for a build and
 * UpdateTiles to level the new tile's neighbours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{

    //---------Our Grid--------//
    public GridInfo gridInfo;

    //-------Minerals Stuff------------//

    public double minerals = 100; 
    public int mines;
    /// <summary>
    /// The n-th mine costs n * minesMultiply * minesPrice, so the price grows linearly with the
    /// count.
    /// </summary>
    public double minesMultiply = 1.2f;
    public int minesPrice = 30;

    public double mineralsPerMinute;

    public Text mineralsText;

    //-------Energy Stuff--------------//

    public double energy = 100;
    public int powerStations;
    public double powerStationsMultiply = 1.3f;
    public int powerStationsPrice = 45;

    public double energyPerMinute;

    public Text energyText;

    void Start()
    {

    }

    void Update()
    {
        // Rates are multiplied by the frame time in seconds, so they act per second of play.
        minerals += (mineralsPerMinute * Time.deltaTime) / 1;
        energy += (energyPerMinute * Time.deltaTime) / 1; 

        if (Input.GetKey(KeyCode.Alpha3))
        {
            minerals += 10000000;
        }

        mineralsText.text = string.Empty + (int)minerals;
        energyText.text = string.Empty + (int)energy;

        // This is checked every frame.
        if (minerals >= 1000000000 || energy < 0)
        {
            LoadScene loadScene = new LoadScene();
            loadScene.Load("ending");
        }

    }

    public void UpdateTiles(int column, int row, string tileType)
    {
        for (int i = 0; i < gridInfo.tileNeighbors.GetLength(0); i++)
        {
            TileInfo tileInfo;
            if (!gridInfo.gridMap[gridInfo.planetNumber].GetTile(column + gridInfo.tileNeighbors[i,0], row + gridInfo.tileNeighbors[i,1], out tileInfo))
            {
                continue;
            }
            // Only neighbours of the same type level up: a mine placed beside two mines raises
            // both of them by one level.
            if(tileInfo.TileType != tileType)
            {
                continue;
            }
            tileInfo.GetComponent<TileProperties>().SetLevel();
        }
    }

    public bool CanIAffordTile(string TileType)
    {
        double cost = 0;
        if (TileType == "MineTile")
        {
            // On success the count rises and minerals fall. The first mine costs 1 * 1.2 * 30,
            // about 36, and the (int) cast drops the fraction from the deduction.
            cost = (mines + 1) * minesMultiply * minesPrice;

            if (cost <= minerals)
            {
                mines = mines + 1;
                minerals -= (int)cost;
                return true;
            }
            else
            {
                return false;
            }

        }

        if (TileType == "PowerStationTile")
        {
            cost = (powerStations + 1) * powerStationsMultiply * powerStationsPrice;

            if (cost <= minerals)
            {
                minerals -= (int)cost;
                powerStations = powerStations + 1;
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }
}
