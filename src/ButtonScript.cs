/*
 * Keeps a build button's mineral-cost label current by recomputing, every frame, the price of the
 * next tile of its TileType from ResourceManager's counts and rates, then writing it as a whole
 * number into the child Text named MineralsCost.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonScript : MonoBehaviour {
    public ResourceManager resourceManager;

    public string TileType;

    public double cost;
    Text mineralCost;


    void Start () {

        mineralCost = transform.FindChild("MineralsCost").GetComponent<Text>();

        UpdatePrice();
    }
	
	void Update () {
        UpdatePrice();
    }

    void UpdatePrice()
    {
        cost = 0;

        if (TileType == "MineTile")
        {
            // This is the same formula CanIAffordTile charges, so the label matches the real
            // price; the first mine is 1 * 1.2 * 30, shown as 36.
            cost = (resourceManager.mines + 1) * resourceManager.minesMultiply * resourceManager.minesPrice;
        }

        if (TileType == "PowerStationTile")
        {
            cost = (resourceManager.powerStations + 1) * resourceManager.powerStationsMultiply * resourceManager.powerStationsPrice;
        }

        mineralCost.text = string.Empty + (int)cost;
    }
}
