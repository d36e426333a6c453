// The start: plays Unity's part for the kitchen level on the stand-in in stubs/. It makes the
// assets and the scene as the editor holds them, then plays frames at 60 a second with the keys
// and the Horizontal axis that a player would press.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each frame is one sixtieth of a second, so Run(0.5f) plays 30 frames.
const float frame = 1f / 60;
// Set by the quitting event, which the stub raises from Application.Quit; Run stops once it is
// true.
var quit = false;
var shown = "";
Application.quitting += () => quit = true;

// Start ends by playing one frame, so the scene is built and started before the first Show.
Kitchen.Start();
Show();
// Holding the axis left for half a second at the default speed of 5 walks the player to x -2.5,
// facing left.
Host.horizontal = -1;
Run(0.5f);
Host.horizontal = 0;
// A key counts only in the next frame and only for that frame, so each press acts once.
Host.Press(KeyCode.B);
Run(0.5f);
Host.Press(KeyCode.B);
// About 1 s has passed, so these 3 s run out the 3.5 s countdown and the level reloads.
Run(3f);
// Escape makes the game quit, which sets quit and cuts the last second short.
Host.Press(KeyCode.Escape);
Run(1f);
Console.WriteLine(quit ? "The game quit" : "The game did not quit");
return quit ? 0 : 1;

void Run(float seconds)
{
    // Rounding makes 0.5 / (1/60) give 30 frames even when the float division lands slightly off.
    for (var i = 0; i < Math.Round(seconds / frame) && !quit; i++)
    {
        Host.Frame(frame);
        Show();
    }
}

// Prints the timer, the player and the book whenever one of them changes.
void Show()
{
    var player = GameObject.FindWithTag("Player");
    var facing = player.GetComponent<PlayerMovement>().IsFacingLeft() ? "left" : "right";
    // Find skips inactive objects, so the Book counts as open only while it is active.
    var book = GameObject.Find("Book") != null ? "open" : "closed";
    var state = $"timer {GameObject.Find("Timer").GetComponent<TMP_Text>().text}, player x {player.transform.position.x:0.0} facing {facing}, book {book}";
    if (state != shown) Console.WriteLine(shown = state);
}

/// <summary>
/// The kitchen level's assets and scene, registered as build index 0 and 1.
/// </summary>
public static class Kitchen
{
    /// <summary>
    /// These are static so that Scene, which runs again on each load, and the tests reuse the same
    /// assets.
    /// </summary>
    public static IngredientData tomato, onion, soup;
    public static IngredientTransformation soupRecipe;
    public static GameObject ingredientPrefab;

    /// <summary>
    /// Makes the assets, loads the kitchen and plays its first frame.
    /// </summary>
    public static void Start()
    {
        // Resetting first lets each Start begin with no objects, assets or scenes left over.
        Host.Reset();
        tomato = Data("Tomato");
        onion = Data("Onion");
        soup = Data("Soup");
        soupRecipe = ScriptableObject.CreateInstance<IngredientTransformation>();
        soupRecipe.ingredients = new List<IngredientData> { tomato, onion };
        soupRecipe.method = CookingMethod.Boil;
        soupRecipe.cookingTime = 2;
        soupRecipe.results = new List<IngredientData> { soup };

        // The prefab is an asset that is never updated or found. Instantiate copies it and points
        // each copy at its own Label.
        ingredientPrefab = Host.Prefab("Ingredient");
        ingredientPrefab.AddComponent<SpriteRenderer>();
        ingredientPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        ingredientPrefab.AddComponent<Rigidbody2D>();
        ingredientPrefab.AddComponent<Ingredient>().ingredientNameText = Child(ingredientPrefab, "Label").AddComponent<TMP_Text>();
        ingredientPrefab.AddComponent<Cuttable>();
        ingredientPrefab.AddComponent<Grabbable>();

        // Both build indexes build the same kitchen, so a reload or the next scene starts it over.
        Host.scenes[0] = Host.scenes[1] = Scene;
        // LoadScene only queues the load; the following frame builds the scene, wakes it and runs
        // Start.
        SceneManager.LoadScene(0);
        Host.Frame(1f / 60);
    }

    static void Scene()
    {
        Console.WriteLine("Kitchen loaded as build index " + SceneManager.GetActiveScene().buildIndex);
        new GameObject("GameManager").AddComponent<GameManager>().ingredientPrefab = ingredientPrefab;
        new GameObject("SceneLoader").AddComponent<SceneLoader>();
        var canvas = new GameObject("Canvas");
        Child(canvas, "ObjectNameText").AddComponent<TMP_Text>();
        // The Book starts inactive, so GameObject.Find misses it until B opens it.
        Child(canvas, "Book").SetActive(false);
        var timer = Child(canvas, "Timer");
        var countdown = timer.AddComponent<CountdownTimer>();
        countdown.totalTime = 3.5f;
        countdown.timerText = timer.AddComponent<TMP_Text>();

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<PlayerMovement>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<Rigidbody2D>();

        Box("TomatoBox", tomato, -3);
        Box("OnionBox", onion, -2);

        var table = new GameObject("CuttingTable").AddComponent<CuttingTable>();
        var trigger = Child(table.gameObject, "Trigger");
        trigger.AddComponent<CuttingTableTriggerForwarder>();
        trigger.AddComponent<BoxCollider2D>();
        table.progressBar = Bar(table.gameObject);
        table.progressBarCanvas = table.progressBar.gameObject;

        var pot = new GameObject("Pot");
        pot.transform.position = new Vector3(2, 0, 0);
        var cookware = pot.AddComponent<Cookware>();
        cookware.cookingMethod = CookingMethod.Boil;
        cookware.cookwareName = "Pot";
        pot.AddComponent<AudioSource>();
        pot.AddComponent<Rigidbody2D>();
        Bar(pot);
        // This is sent by hand while the scene is still being built, so here OnValidate runs
        // before any Awake.
        pot.SendMessage("OnValidate");

        var bound = new GameObject("CameraBound");
        // Giving the collider four points leaves the updater a four-point shape to rewrite; the
        // tests show it leaves other shapes alone.
        bound.AddComponent<PolygonCollider2D>().points = new Vector2[4];
        var updater = bound.AddComponent<CameraBoundUpdater>();
        updater.left = -8;
        updater.right = 8;
        updater.top = 5;
        updater.bottom = -5;
        Child(bound, "Edge").AddComponent<OnValidateForwarder>();
        bound.SendMessage("OnValidate");
    }

    static IngredientData Data(string name)
    {
        var data = ScriptableObject.CreateInstance<IngredientData>();
        data.ingredientName = name;
        return data;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void Box(string name, IngredientData data, float x)
    {
        var box = new GameObject(name);
        box.transform.position = new Vector3(x, 0, 0);
        var ingredientBox = box.AddComponent<IngredientBox>();
        ingredientBox.ingredientData = data;
        ingredientBox.ingredientPrefab = ingredientPrefab;
        Child(box, "Label").AddComponent<TMP_Text>();
    }

    static ProgressBar Bar(GameObject parent)
    {
        var bar = Child(parent, "ProgressBar");
        bar.SetActive(false);
        var progressBar = bar.AddComponent<ProgressBar>();
        progressBar.fill = Child(bar, "Fill").transform;
        return progressBar;
    }
}
