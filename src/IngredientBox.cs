/*
 * A source box that labels itself with its ingredient's name. Each InstantiateIngredient call
 * spawns a fresh Ingredient prefab at the box's position, carrying the same data asset.
 */
using UnityEngine;
using TMPro;

public class IngredientBox : MonoBehaviour
{
    public IngredientData ingredientData;
    public string ingredientName;
    public TMP_Text text;
    public GameObject ingredientPrefab;

    // Start is called before the first frame update
    void Start() {
        if(text == null) {
            text = GetComponentInChildren<TMP_Text>();
        }
        // Expects ingredientData to be set here, whereas OnValidate shows a placeholder text when
        // it is missing.
        ingredientName = ingredientData.ingredientName;
        text.text = ingredientName;
    }
    public void InstantiateIngredient()
    {
        // The prefab must carry an Ingredient component; its label is refreshed right after the
        // data is assigned.
        GameObject newIngredient = Instantiate(ingredientPrefab, transform.position, Quaternion.identity);
        newIngredient.GetComponent<Ingredient>().ingredientData = ingredientData;
        newIngredient.GetComponent<Ingredient>().UpdateText();
    }
    void OnValidate()
    {
        if(text == null) {
            text = GetComponentInChildren<TMP_Text>();
        }
        if (ingredientData != null) {
            ingredientName = ingredientData.ingredientName;
            text.text = ingredientName;
        } else {
            ingredientName = null;
            text.text = "No ingredient data";
        }
    }
}
