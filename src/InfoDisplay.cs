/*
 * Writes a resource summary into a tooltip Text when SetTooltip is called. types[0] selects the
 * minerals rate and mine count; otherwise types[1] selects the energy rate and power station
 * count. With neither set, the text stays as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoDisplay : MonoBehaviour {

    public Text textTooltip;
    public ResourceManager resourceManager;

    public bool[] types;

    public void SetTooltip()
    {

        if (types[0])
        {
            textTooltip.text = "You are gathering " + resourceManager.mineralsPerMinute + " minerals per second! \n With: "
                + resourceManager.mines + " mines.";
        }
        else if (types[1])
        {
            textTooltip.text = "You are generating " + resourceManager.energyPerMinute + " energy per second! \n With: "
               + resourceManager.powerStations + " power stations.";
        }
        else return;

    }
}
