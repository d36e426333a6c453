/*
 * Holds a stack of Ingredient objects. When processed, it asks GameManager for a transformation
 * that matches the stacked ingredients and this cookware's method. A match starts a coroutine that
 * fills a progress bar over the transformation's cooking time, then destroys the inputs and spawns
 * one new ingredient object per result at the cookware's position. isCooking blocks overlapping
 * cooks, and OnValidate links the progress bar found among the children.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cookware : MonoBehaviour
{
    /// <summary>
    /// Used as a stack: the last element is the top, which Pop and Peek read.
    /// </summary>
    [SerializeField]
    public List<Ingredient> ingredients = new List<Ingredient>();
    Rigidbody2D rb;
    public CookingMethod cookingMethod;
    public bool isCooking = false;
    public float cookingTime = 5.0f;
    public string cookwareName;
    public AudioSource soundEffect;
    public ProgressBar progressBar;
    public GameObject progressBarCanvas;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if(rb != null)
        {
            rb.gravityScale = 1;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        soundEffect = GetComponent<AudioSource>();
    }

    public void PushIngredient(Ingredient ingredient)
    {
        ingredients.Add(ingredient);
    }
    /// <summary>
    /// Removes and returns the most recently pushed ingredient, or null when empty; the game object
    /// itself is left in the scene.
    /// </summary>
    public Ingredient PopIngredient()
    {
        if(ingredients.Count > 0)
        {
            Ingredient topIngredient = ingredients[ingredients.Count - 1];
            ingredients.RemoveAt(ingredients.Count - 1);
            return topIngredient;
        }
        return null;
    }
    public IngredientData PeekIngredient()
    {
        if(ingredients.Count > 0)
        {
            return ingredients[ingredients.Count - 1].ingredientData;
        }
        return null;
    }

    public void Process()
    {
        if (isCooking) return; // Prevent starting multiple processes

        List<IngredientData> result = CheckTransformation();
        if (result != null)
        {
            StartCoroutine(Cook(result));
        }
        else {
            Debug.Log("No transformation found");
        }
    }

    private List<IngredientData> CheckTransformation()
    {
        // Only the data assets are passed on, since transformations match on IngredientData rather
        // than on scene objects.
        List<IngredientData> currentIngredients = new List<IngredientData>();
        foreach(Ingredient ingredient in ingredients) {
            currentIngredients.Add(ingredient.ingredientData);
        }
        
        IngredientTransformation transformation = GameManager.instance.CheckTransformation(currentIngredients, cookingMethod);
        if(transformation != null) {
            // Overwrites cookingTime with the recipe's time, so the default of 5 lasts only until
            // a match is found.
            cookingTime = transformation.cookingTime;
            return transformation.results;
        }

        return null;
    }

    private void DestroyIngredients()
    {
        foreach(Ingredient ingredient in ingredients)
        {
            Destroy(ingredient.gameObject);
        }
        ingredients.Clear();
    }

    private void InstantiateResultIngredient(List<IngredientData> result)
    {
        foreach(IngredientData ingredient_data in result) {
            // Each result becomes its own prefab instance at the cookware's position, with its
            // data set before its label is refreshed.
            GameObject newIngredient = Instantiate(GameManager.instance.ingredientPrefab, transform.position, Quaternion.identity);
            Ingredient ingredient = newIngredient.GetComponent<Ingredient>();
            ingredient.ingredientData = ingredient_data;
            ingredient.UpdateText();
        }

    }

    private System.Collections.IEnumerator Cook(List<IngredientData> result)
    {
        // Set before anything else so that Process calls during the cook return early.
        isCooking = true;
        Debug.Log("Cooking ingredients...");
        if (soundEffect != null) soundEffect.Play();

        float cookingProgress = 0f;
        progressBarCanvas.gameObject.SetActive(true);
        
        // Progress counts elapsed seconds: with cookingTime 2 and 0.5 s frames the bar reads 0.25,
        // 0.5, 0.75, 1.0, and then the loop exits.
        while (cookingProgress < cookingTime)
        {
            cookingProgress += Time.deltaTime;
            progressBar.SetProgress(cookingProgress / cookingTime);
            yield return null;
        }

        // Ensure progress bar is full before cooking is complete
        progressBar.SetProgress(1f); // 100%
        progressBarCanvas.gameObject.SetActive(false);

        // Inputs are destroyed and the list cleared before the results spawn, and the results are
        // not pushed here, so the cookware ends up empty.
        DestroyIngredients();
        InstantiateResultIngredient(result);
        
        if (soundEffect != null) soundEffect.Stop();
        isCooking = false;
    }

    private void OnValidate()
    {
        // Inactive children are searched too, since the bar is hidden between cooks;
        // progressBarCanvas becomes the bar's own object, which Cook shows and hides.
        progressBar = GetComponentInChildren<ProgressBar>(true);
        if (progressBar != null)
        {
            progressBarCanvas = progressBar.gameObject;
        }
        else
        {
            Debug.LogWarning("ProgressBar component not found in children.");
        }
    }
}
