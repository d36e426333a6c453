/*
 * Checks the game's scripts on the stub engine with xUnit. Each test calls Kitchen.Start, which
 * resets the static Host and loads a fresh kitchen. It then advances time with Run, spawns
 * ingredients by copying the prefab, and sends by hand the trigger and validation messages Unity
 * would send. Log captures what the code writes through Debug, since the stub's Debug writes to
 * the console. The one test that adds a quitting handler removes it again, because that event is
 * static and outlives the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// One engine: the tests run one at a time, each on a freshly loaded kitchen.
public class GameTests
{
    const float frame = 1f / 60;

    static void Run(float seconds)
    {
        // Seconds are rounded to whole frames: 1.1 s is 66 frames. Unlike the example's Run, this
        // one does not stop on quit.
        for (var i = 0; i < Math.Round(seconds / frame); i++) Host.Frame(frame);
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static Ingredient Spawn(IngredientData data)
    {
        // Instantiate wakes the copy before its data is set here, so Awake runs with no data.
        var ingredient = Object.Instantiate(Kitchen.ingredientPrefab, new Vector3(0, 0, 0), Quaternion.identity).GetComponent<Ingredient>();
        ingredient.ingredientData = data;
        return ingredient;
    }

    static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The console is restored even if the action throws.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void RecipesMatchOnMethodAndHowManyOfEachIngredientFirstInListOrder()
    {
        Kitchen.Start();
        IngredientData tomato = Kitchen.tomato, onion = Kitchen.onion;
        var recipe = Kitchen.soupRecipe;
        // The order of ingredients does not matter; a missing ingredient, the wrong method or a
        // changed count each fail.
        Assert.True(recipe.CanTransform(new List<IngredientData> { onion, tomato }, CookingMethod.Boil));
        Assert.False(recipe.CanTransform(new List<IngredientData> { tomato }, CookingMethod.Boil));
        Assert.False(recipe.CanTransform(new List<IngredientData> { tomato, onion }, CookingMethod.Fry));
        Assert.False(recipe.CanTransform(new List<IngredientData> { tomato, tomato }, CookingMethod.Boil));
        var twice = ScriptableObject.CreateInstance<IngredientTransformation>();
        twice.ingredients = new List<IngredientData> { tomato, onion, onion };
        // Both lists have the same length and kinds, but one tomato and two onions against two and
        // one, so counts are compared, not just membership.
        Assert.False(twice.CanTransform(new List<IngredientData> { tomato, tomato, onion }, CookingMethod.Boil));

        var manager = GameManager.instance;
        var later = ScriptableObject.CreateInstance<IngredientTransformation>();
        // later's method defaults to Boil, the first enum value, so it matches too; getting recipe
        // back shows the earlier list entry wins.
        later.ingredients = recipe.ingredients;
        manager.ingredientTransformationList.Add(later);
        Assert.Same(recipe, manager.CheckTransformation(new List<IngredientData> { tomato, onion }, CookingMethod.Boil));
        Assert.Null(manager.CheckTransformation(new List<IngredientData> { onion }, CookingMethod.Boil));
    }

    [Fact]
    public void PotCooksItsRecipeOnceIntoTheResult()
    {
        Kitchen.Start();
        var pot = Find<Cookware>("Pot");
        Assert.Null(pot.PopIngredient());
        Assert.Null(pot.PeekIngredient());
        Ingredient tomato = Spawn(Kitchen.tomato), onion = Spawn(Kitchen.onion);
        pot.PushIngredient(tomato);
        // A tomato alone matches no recipe, so the pot logs this and neither cooks nor shows its
        // bar.
        Assert.Contains("No transformation found", Log(pot.Process));
        Assert.False(pot.isCooking || pot.progressBarCanvas.activeSelf);

        pot.PushIngredient(onion);
        // Pop gives back the last pushed ingredient and Peek gives its data, like a stack.
        Assert.Same(onion, pot.PopIngredient());
        pot.PushIngredient(onion);
        Assert.Same(Kitchen.onion, pot.PeekIngredient());
        pot.Process();
        Assert.True(pot.progressBarCanvas.activeSelf && pot.soundEffect.isPlaying);
        Run(1);
        // Processing again mid-cook does not restart the cook: the 2 s cook ends within the 2.1 s
        // played in total.
        pot.Process();
        Run(1.1f);
        Assert.True(tomato == null && onion == null && !pot.progressBarCanvas.activeSelf && !pot.soundEffect.isPlaying);
        var soup = Find<Ingredient>("Ingredient");
        // The soup appears at x 2, where the pot stands.
        Assert.Equal(("Soup", 2f), (soup.ingredientNameText.text, soup.transform.position.x));
        Object.Destroy(soup.gameObject);
        // A second of play after removing the soup brings no new one, so the recipe cooked only
        // once.
        Run(1);
        Assert.Null(GameObject.Find("Ingredient"));
    }

    [Fact]
    public void CuttingTableHoldsTheFirstItemAndCutsItOnce()
    {
        Kitchen.Start();
        var table = Find<CuttingTable>("CuttingTable");
        var trigger = GameObject.Find("Trigger");
        Cuttable first = Spawn(Kitchen.tomato).GetComponent<Cuttable>(), second = Spawn(Kitchen.onion).GetComponent<Cuttable>();
        trigger.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
        trigger.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
        trigger.SendMessage("OnTriggerExit2D", second.GetComponent<Collider2D>());
        // The table keeps the first item to enter; another item leaving does not clear it.
        Assert.Same(first, table.ingredient);

        table.Cut();
        Run(table.cuttingTime / 2);
        Assert.Equal(0.5f, table.progressBar.fill.localScale.x, 1);
        Run(table.cuttingTime / 2 - 0.1f);
        // Frames make the timing inexact, so the cut is checked 0.1 s before and 0.1 s after
        // cuttingTime.
        Assert.False(first.isCut);
        Run(0.2f);
        Assert.True(first.isCut);
        table.Cut();
        // An item that is already cut is not cut again, so the bar stays hidden.
        Assert.False(table.progressBarCanvas.activeSelf);

        trigger.SendMessage("OnTriggerExit2D", first.GetComponent<Collider2D>());
        Assert.Null(table.ingredient);
        table.Cut();
        Assert.False(table.progressBarCanvas.activeSelf);

        // A 0.1 s cut started before the item leaves still finishes after it has left.
        table.cuttingTime = 0.1f;
        trigger.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
        table.Cut();
        trigger.SendMessage("OnTriggerExit2D", second.GetComponent<Collider2D>());
        Run(0.2f);
        Assert.True(second.isCut);
    }

    [Fact]
    public void GrabbedItemFollowsTheSideThePlayerFaces()
    {
        Kitchen.Start();
        var player = GameObject.FindWithTag("Player").transform;
        var item = Spawn(Kitchen.tomato).GetComponent<Grabbable>();
        var body = item.GetComponent<Rigidbody2D>();
        item.Grab(player);
        // Grabbing drops gravity and freezes y and rotation. The player stands at the origin
        // facing right, so the item sits at 0.75, 0.2.
        Assert.Equal((0f, RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation), (body.gravityScale, body.constraints));
        Assert.Equal(0.75f, item.transform.position.x, 3);
        Assert.Equal(0.2f, item.transform.position.y, 3);

        Host.horizontal = -1;
        Run(0.5f);
        // After half a second facing left, the item sits 0.75 to the left of the player.
        Assert.Equal(player.position.x - 0.75f, item.transform.position.x, 3);
        item.Release();
        Assert.Equal((1f, RigidbodyConstraints2D.FreezeRotation), (body.gravityScale, body.constraints));
    }

    [Fact]
    public void HorizontalAxisWalksAndTurnsThePlayer()
    {
        Kitchen.Start();
        var player = GameObject.FindWithTag("Player");
        var walk = player.GetComponent<PlayerMovement>();
        Host.horizontal = -1;
        Run(1);
        // Speed 5 for 1 s with the axis at -1 gives x -5.
        Assert.Equal(-5f, player.transform.position.x, 3);
        Assert.True(walk.IsFacingLeft());
        Host.horizontal = 0;
        Run(0.5f);
        Assert.Equal(-5f, player.transform.position.x, 3);
        Assert.True(walk.IsFacingLeft());
        Host.horizontal = 1;
        Run(frame);
        Assert.False(walk.IsFacingLeft());
    }

    [Fact]
    public void IngredientShowsItsDataNameAndSprite()
    {
        Kitchen.Start();
        Kitchen.tomato.sprite = new Sprite();
        Ingredient tomato = Spawn(Kitchen.tomato), onion = Spawn(Kitchen.onion);
        onion.GetComponent<SpriteRenderer>().color = tomato.GetComponent<SpriteRenderer>().color = Color.red;
        Run(frame);
        var renderer = tomato.GetComponent<SpriteRenderer>();
        // Only the tomato has a sprite, and only its renderer is reset to white after one frame;
        // the onion stays red.
        Assert.Equal(("Tomato", Kitchen.tomato.sprite, Color.white), (tomato.ingredientNameText.text, renderer.sprite, renderer.color));
        Assert.Equal(Color.red, onion.GetComponent<SpriteRenderer>().color);

        tomato.HideText();
        Assert.False(tomato.ingredientNameText.enabled);
        tomato.ShowText();
        Assert.True(tomato.ingredientNameText.enabled);
        tomato.ingredientData = Kitchen.soup;
        tomato.gameObject.SendMessage("OnValidate");
        Assert.Equal("Soup", tomato.ingredientNameText.text);
    }

    [Fact]
    public void IngredientBoxLabelsItselfAndSpawnsLabelledCopies()
    {
        Kitchen.Start();
        var box = Find<IngredientBox>("TomatoBox");
        Assert.Equal("Tomato", box.text.text);
        box.InstantiateIngredient();
        var item = Find<Ingredient>("Ingredient");
        // The copy appears at the box's x of -3 with its own label, reached through
        // GetComponentInChildren.
        Assert.Equal(("Tomato", -3f), (item.GetComponentInChildren<TMP_Text>().text, item.transform.position.x));

        box.ingredientData = null;
        box.gameObject.SendMessage("OnValidate");
        Assert.Equal("No ingredient data", box.text.text);
    }

    [Fact]
    public void ObjectNameLabelKeepsTheHigherCallerUntilCleared()
    {
        Kitchen.Start();
        var manager = GameManager.instance;
        var label = Find<TMP_Text>("ObjectNameText");
        // Callers rank IngredientBox, then Ingredient, then Grabbed, then Cookware. A lower caller
        // cannot replace a higher caller's text.
        manager.SetObjectNameText("Tomato box", "IngredientBox");
        Assert.Equal(("Tomato box", Color.green), (label.text, label.color));
        manager.SetObjectNameText("Tomato", "Ingredient");
        manager.SetObjectNameText("Onion box", "IngredientBox");
        Assert.Equal(("Tomato", Color.yellow), (label.text, label.color));
        manager.SetObjectNameText("Onion", "Grabbed");
        manager.SetObjectNameText("Tomato", "Ingredient");
        Assert.Equal(("Onion", Color.yellow), (label.text, label.color));
        manager.SetObjectNameText("Pot", "Cookware");
        manager.SetObjectNameText("Onion", "Grabbed");
        Assert.Equal(("Pot", Color.black), (label.text, label.color));

        // Clearing drops the held caller, so even the lowest, IngredientBox, shows again.
        manager.ClearObjectNameText();
        manager.SetObjectNameText("Onion box", "IngredientBox");
        Assert.Equal(("Onion box", Color.green), (label.text, label.color));
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsAndRestartsTheLevelAtZero()
    {
        Kitchen.Start();
        var timer = Find<CountdownTimer>("Timer");
        timer.totalTime = 125.7f;
        timer.ResetTimer();
        // 125.7 s shows as whole minutes and seconds, 2 and 5; after 1 s, 124.7 shows 02:04.
        Assert.Equal("02:05", timer.timerText.text);
        Run(1);
        Assert.Equal("02:04", timer.timerText.text);

        timer.timeLeft = 0.01f;
        // One frame of about 0.017 s takes the 0.01 s left below zero, so the timer logs and shows
        // 00:00.
        Assert.Contains("Time's up!", Log(() => Run(frame)));
        Assert.Equal("00:00", timer.timerText.text);
        // The reload it queued runs on the next frame and destroys this timer; the new timer
        // starts from 3.5 s, shown as 00:03.
        Run(frame);
        Assert.True(timer == null);
        Assert.Equal("00:03", Find<TMP_Text>("Timer").text);

        var unset = new GameObject("Unset");
        var text = unset.AddComponent<TMP_Text>();
        unset.AddComponent<CountdownTimer>();
        Run(frame);
        // Without totalTime or timerText set, the timer finds the text on its own object and, one
        // frame later, shows 01:59 from its default time.
        Assert.Equal("01:59", text.text);
    }

    [Fact]
    public void GameManagerOutlivesLoadsAndFindsTheNewSceneUI()
    {
        Kitchen.Start();
        var manager = GameManager.instance;
        var label = manager.objectNameText;
        manager.NextScene();
        Run(frame);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // After the load the old label is destroyed, while the manager survives and stays the
        // instance.
        Assert.True(label == null && manager == GameManager.instance && manager != null);
        Assert.Same(Find<TMP_Text>("ObjectNameText"), manager.objectNameText);
        // Book is inactive, so it is reached through Transform.Find, which, unlike
        // GameObject.Find, sees inactive objects.
        Assert.Same(GameObject.Find("Canvas").transform.Find("Book").gameObject, manager.book);
        Object.Destroy(manager.gameObject);
        Assert.Null(GameObject.Find("GameManager"));
    }

    [Fact]
    public void BTogglesTheBookAndEscapeQuits()
    {
        Kitchen.Start();
        Host.Press(KeyCode.B);
        Run(frame);
        // Each press of B flips the book's active state.
        Assert.True(GameManager.instance.book.activeSelf);
        Host.Press(KeyCode.B);
        Run(frame);
        Assert.False(GameManager.instance.book.activeSelf);

        var quit = false;
        Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Host.Press(KeyCode.Escape);
        Run(frame);
        // The handler is removed before the assert, so a failure still leaves the static event
        // without this test's handler.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void GameManagerGathersEveryAssetSoAnAssetOnlyRecipeCooks()
    {
        Kitchen.Start();
        var manager = GameManager.instance;
        Assert.Equal(new[] { Kitchen.soupRecipe }, manager.ingredientTransformationList);
        Assert.Same(Kitchen.soupRecipe, manager.CheckTransformation(new List<IngredientData> { Kitchen.tomato, Kitchen.onion }, CookingMethod.Boil));
        var salt = ScriptableObject.CreateInstance<IngredientData>();
        manager.GatherIngredientData();
        // salt, made after the load, appears only after gathering again, after the three assets
        // made in Start.
        Assert.Equal(new[] { Kitchen.tomato, Kitchen.onion, Kitchen.soup, salt }, manager.ingredientDataList);
    }

    [Fact]
    public void ConsumablesAreTheSameOnlyForTheSameAsset()
    {
        Kitchen.Start();
        ConsumableData data = ScriptableObject.CreateInstance<ConsumableData>(), twin = ScriptableObject.CreateInstance<ConsumableData>();
        Consumable a = new GameObject("A").AddComponent<Consumable>(), b = new GameObject("B").AddComponent<Consumable>(), c = new GameObject("C").AddComponent<Consumable>();
        a.consumableData = b.consumableData = data;
        c.consumableData = twin;
        Assert.True(a.isSameConsumable(b) && a.isSameConsumable(data));
        // A separately made asset, even one with equal fields, counts as a different consumable.
        Assert.False(a.isSameConsumable(c) || a.isSameConsumable(twin));
    }

    [Fact]
    public void CameraBoundRewritesFourPointsFromTheChildAndLeavesOtherShapes()
    {
        Kitchen.Start();
        var bound = Find<CameraBoundUpdater>("CameraBound");
        bound.left = -1;
        bound.right = 2;
        bound.top = 3;
        bound.bottom = -4;
        GameObject.Find("Edge").SendMessage("OnValidate");
        // Validating the Edge child rewrites the parent's four points clockwise from the top-left.
        Assert.Equal(new[] { new Vector2(-1, 3), new Vector2(2, 3), new Vector2(2, -4), new Vector2(-1, -4) }, bound.cameraBound.points);

        var triangle = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1) };
        bound.cameraBound.points = triangle;
        Assert.Contains("Camera Bound must have 4 points", Log(bound.ValidateData));
        Assert.Equal(triangle, bound.cameraBound.points);
    }
}
