/*
 * Tracks a built tile's level and its share of ResourceManager's rates. Awake finds the
 * ResourceManager and TooltipText objects by name, shows the first sprite and runs Update once to
 * add the base rate. Each SetLevel sets changed, so the next Update adds resourcePerMinute again.
 * Type 1 adds minerals and takes half as much energy; type 2 adds energy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileProperties : MonoBehaviour {

    public ResourceManager resourceManager;

    public int resourceType;

    SpriteRenderer renderer;
    public Sprite[] levels;
    public int level = 0;
    public int maxlexel;
    public int resourcePerMinute;
    bool changed;
    public Text textTooltip;


    void Awake() {
        renderer = GetComponent<SpriteRenderer>();
        renderer.sprite = levels[level];
        maxlexel = levels.Length;
        resourcePerMinute = 1;

        resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        textTooltip = GameObject.Find("TooltipText").GetComponent<Text>();

        changed = true;
        Update();
    }

    public void SetLevel()
    {
        changed = true;
        level++;
        int levelToInstantiate = level;
        // The level keeps rising, but the sprite stops at the last one: with 3 sprites, level 5
        // shows levels[2].
        if(level >= maxlexel)
        {
            levelToInstantiate = maxlexel - 1;
        }
        renderer.sprite = levels[levelToInstantiate];
    }

    void Update()
    {
        if(changed == false)
        {
            return;
        }

        if (resourceType == 1)
        {
            resourceManager.mineralsPerMinute += resourcePerMinute;
            resourceManager.energyPerMinute -= (resourcePerMinute /2f);
        }
        else if (resourceType == 2)
        {
            resourceManager.energyPerMinute += resourcePerMinute;
        }
        changed = false;
    }

    public void SetDisplay()
    {
        if (resourceType == 1)
        {
            // The shown rate is resourcePerMinute * level + 1, so at level 2 that is 3 minerals
            // and 1.5 energy.
            textTooltip.text = "Mine level " + (level + 1) + " .\n" +
                "Gathering " + (resourcePerMinute * level + 1) + " minerals per seceond. \n" +
                "Wasting " + (((resourcePerMinute * level + 1) /2f)) + " energy per second! \n ";
        }
        else if (resourceType == 2)
        {
            textTooltip.text = "Power Station level " + (level + 1) + " .\n" +
                "Generating " + (resourcePerMinute * level + 1) + " energy per seceond. \n";
        }
        else return;
    }
}
