/*
 * Builds one game scene on the engine, wires the game's behaviours to each other and to
 * placeholder labels, panels and tile prefabs, then turns text input lines into engine frames and
 * reports what the screen shows. The constructor empties the engine's shared scene and input
 * first, so building a new GameScene throws away the last one. Play reads a line, sets Input or
 * calls a behaviour, and runs as many frames as the line needs through Mouse, OverUI or Wait.
 * Screen only reads state and runs no frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine for this game: builds the game scene from the game's classes on
/// the engine's stand-in, fills their inspector fields, runs the frames and plays input lines.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Each frame moves game time on by this much, so Wait turns seconds into frames at 64 a
    /// second.
    /// </summary>
    public const float FrameTime = 1 / 64f;

    public Camera camera;
    public EventSystem eventSystem;
    public ResourceManager resourceManager;
    public GridInfo grid;
    public MouseManager mouseManager;
    public ButtonScript[] buttons;
    public Text tooltip;
    public InfoDisplay[] panels;
    public LoadScene loadScene;

    /// <summary>
    /// Turns true once any code calls SceneManager.LoadScene; Engine.NewScene in the constructor
    /// sets it back to false, and Program and Wait stop running frames once it is true.
    /// </summary>
    public bool Ended => SceneManager.requestedScene != null;

    public GameScene()
    {
        // Must come first: it empties the static scene list and input, so objects made before this
        // call would be lost.
        Engine.NewScene();
        Time.deltaTime = FrameTime;
        camera = new GameObject("Main Camera").AddComponent<Camera>();
        // Centred on the origin, so pixel (400, 300), the middle of the 800 by 600 screen, maps to
        // world point (0, 0).
        camera.transform.position = new Vector3(0, 0, -10);
        eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();

        // Made before ResourceManager, so the labels show a click in the frame it acts.
        mouseManager = new GameObject("MouseManager").AddComponent<MouseManager>();
        resourceManager = new GameObject("ResourceManager").AddComponent<ResourceManager>();
        resourceManager.mineralsText = new GameObject("MineralsText").AddComponent<Text>();
        resourceManager.energyText = new GameObject("EnergyText").AddComponent<Text>();

        grid = new GameObject("Grid").AddComponent<GridInfo>();
        grid.resourceManager = resourceManager;
        resourceManager.gridInfo = grid;
        // In the order GetTilePrefab reads them.
        grid.tilePrefab = new[] { Prefab("ActiveTile", 0), Prefab("CenterTile", 0), Prefab("MineTile", 1),
            Prefab("PowerStationTile", 2) };

        mouseManager.grid = grid;
        // Only these two building types can be picked with a build line, because Play checks the
        // name against these buttons.
        buttons = new[] { Button("MineTile"), Button("PowerStationTile") };

        tooltip = new GameObject("TooltipText").AddComponent<Text>();
        // Index 0 is the minerals panel and 1 the energy panel; hover lines pick a panel by that
        // index.
        panels = new[] { Panel("MineralsPanel", true), Panel("EnergyPanel", false) };
        new GameObject("Background").AddComponent<Background>();
        loadScene = new GameObject("SceneLoader").AddComponent<LoadScene>();

        // This one frame runs every behaviour's Start and then one Update, so whatever they set up
        // in Start is in place before the first Screen or Play.
        Engine.Frame();
    }

    /// <summary>
    /// Makes a tile template that stays out of the scene, so it neither wakes nor updates until
    /// Instantiate copies it. A resourceType of 0, as for ActiveTile and CenterTile, adds no
    /// TileProperties, so those tiles show no level on Screen; any other type gets the type number
    /// and three level sprites.
    /// </summary>
    GameObject Prefab(string name, int resourceType)
    {
        GameObject tile = new GameObject(name, prefab: true);
        tile.AddComponent<SpriteRenderer>().sprite = new Sprite();
        if (resourceType != 0)
        {
            TileProperties properties = tile.AddComponent<TileProperties>();
            properties.resourceType = resourceType;
            properties.levels = new[] { new Sprite(), new Sprite(), new Sprite() };
        }
        return tile;
    }

    ButtonScript Button(string tileType)
    {
        ButtonScript button = new GameObject(tileType + "Button").AddComponent<ButtonScript>();
        button.TileType = tileType;
        button.resourceManager = resourceManager;
        // The label's name is fixed, because Screen and the tests find the price through
        // FindChild("MineralsCost").
        GameObject label = new GameObject("MineralsCost");
        // Setting parent adds the label to the button's children, which is the list FindChild
        // searches.
        label.transform.parent = button.transform;
        label.AddComponent<Text>();
        return button;
    }

    InfoDisplay Panel(string name, bool minerals)
    {
        InfoDisplay panel = new GameObject(name).AddComponent<InfoDisplay>();
        panel.textTooltip = tooltip;
        panel.resourceManager = resourceManager;
        // Two flags, and only the minerals panel has the first one true; the energy panel gets
        // false, true.
        panel.types = new[] { minerals, !minerals };
        return panel;
    }

    /// <summary>
    /// Runs one frame with the pointer over the UI, as when a button or panel is used.
    /// </summary>
    void OverUI(Action action)
    {
        // The flag is set before the action, so both the action and the frame's Updates see the
        // pointer on the UI, and grid input does not act. Clearing it afterwards leaves later
        // frames free.
        eventSystem.pointerOverUI = true;
        action();
        Engine.Frame();
        eventSystem.pointerOverUI = false;
    }

    void Wait(float seconds)
    {
        // Rounds the seconds to whole frames: 0.25 s is 16 frames and 4 s is 256. The loop stops
        // as soon as a scene is requested, so no frames run after the ending loads.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !Ended; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Each call is one frame, and Input compares the buttons with the previous frame's. Holding a
    /// button true and then false over two calls gives one press frame and one release frame.
    /// </summary>
    void Mouse(float x, float y, int button, bool held)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButtons[button] = held;
        Engine.Frame();
    }

    /// <summary>
    /// Plays one input line; false for a line it can't read.
    /// </summary>
    public bool Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = new List<float>();
        foreach (string word in words.Skip(1))
        {
            if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number))
            {
                numbers.Add(number);
            }
        }
        // The key is the first word, the count of words after it and how many of those parse as
        // numbers. For example, "click 460 300" gives "click 2 2" and "hold 3 0.25" gives "hold 2
        // 2". A blank line has no words and gives " -1 0", which matches nothing, so Play returns
        // false. Because the counts are checked first, numbers is only indexed where enough values
        // were parsed.
        string command = words.FirstOrDefault() + " " + (words.Length - 1) + " " + numbers.Count;
        string argument = words.Length > 1 ? words[1] : null;

        // The name must match a button's TileType, otherwise the line is rejected.
        if (command == "build 1 0" && buttons.Any(b => b.TileType == argument))
        {
            OverUI(() => mouseManager.ChangeClickedType(argument));
        }
        else if (command == "click 2 2")
        {
            // Presses and then releases the left button (0) at the same point, over two frames.
            Mouse(numbers[0], numbers[1], 0, true);
            Mouse(numbers[0], numbers[1], 0, false);
        }
        else if (command == "drag 4 4")
        {
            // Presses the right button (1) at the first point, moves to the second while it is
            // held, then releases it there, over three frames.
            Mouse(numbers[0], numbers[1], 1, true);
            Mouse(numbers[2], numbers[3], 1, true);
            Mouse(numbers[2], numbers[3], 1, false);
        }
        else if (command == "scroll 1 1")
        {
            // The wheel value lasts one frame and is then reset, so later frames don't keep
            // zooming.
            Input.scrollWheel = numbers[0];
            Engine.Frame();
            Input.scrollWheel = 0;
        }
        else if (command == "hold 2 2" && argument == "3")
        {
            // The first word must be the text "3", the only key the engine defines, and the second
            // number is how many seconds the key is held. Clear releases every key afterwards.
            Input.keys.Add(KeyCode.Alpha3);
            Wait(numbers[1]);
            Input.keys.Clear();
        }
        else if (command == "wait 1 1")
        {
            Wait(numbers[0]);
        }
        else if (command == "hover 1 0" && (argument == "minerals" || argument == "energy"))
        {
            // SetTooltip runs inside OverUI, so the tooltip is set during a frame with the pointer
            // on the UI.
            OverUI(panels[argument == "minerals" ? 0 : 1].SetTooltip);
        }
        else if (command == "load 1 0")
        {
            // Runs no frame; whether this ends the game shows in Ended afterwards.
            loadScene.Load(argument);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// What the player sees: labels, prices, tooltip, camera, and the tiles that are not open.
    /// </summary>
    public string Screen()
    {
        // The orthographic size is printed with the invariant culture, so a decimal size looks the
        // same under any locale.
        var lines = new List<string>
        {
            "minerals " + resourceManager.mineralsText.text + " | energy " + resourceManager.energyText.text,
            string.Join(" | ", buttons.Select(b => b.TileType + " price " + b.transform.FindChild("MineralsCost").GetComponent<Text>().text)),
            "tooltip: " + tooltip.text,
            "camera " + camera.transform.position + " size " + camera.orthographicSize.ToString(CultureInfo.InvariantCulture),
        };
        int open = 0;
        // Scans every cell from -gridMaxSize to gridMaxSize on both axes, column outer and row
        // inner, so tiles that aren't open are listed in that order. With gridMaxSize 1 that is 9
        // cells, and cells with no tile are skipped.
        for (int column = -grid.gridMaxSize; column <= grid.gridMaxSize; column++)
        {
            for (int row = -grid.gridMaxSize; row <= grid.gridMaxSize; row++)
            {
                TileInfo tile;
                if (!grid.gridMap[grid.planetNumber].GetTile(column, row, out tile))
                {
                    continue;
                }
                TileProperties properties = tile.GetComponent<TileProperties>();
                // Open tiles are only counted. `properties ?` goes through Object's bool
                // conversion, which is false for a tile that is null or destroyed, so such tiles
                // print no level.
                if (tile.IsActive)
                {
                    open++;
                }
                else
                {
                    lines.Add(tile.gameObject.name + " " + tile.TileType + (properties ? " level " + properties.level : ""));
                }
            }
        }
        lines.Add("open tiles: " + open);
        return string.Join(Environment.NewLine, lines);
    }
}
