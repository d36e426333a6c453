using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Transformation", menuName = "Transformation")]
public class IngredientTransformation : ScriptableObject
{
    public List<IngredientData> ingredients; // Ingredients required for the transformation
    public CookingMethod method;  // Cooking method required
    public float cookingTime;  // Cook time required
    public List<IngredientData> results;   // Resulting ingredients

    /// <summary>
    /// Matches on count, method and the set of distinct ingredients, so order never matters. For
    /// example, [A, A, B] against [A, B, B] passes both the count check and the set check.
    /// </summary>
    public bool CanTransform(List<IngredientData> currentIngredients, CookingMethod currentMethod)
    {
        // Check if the number of ingredients match
        if (currentIngredients.Count != ingredients.Count) {
            return false;
        }

        // Check if the cooking method match
        if (currentMethod != method) {
            return false;
        }

        // Check if the ingredients match
        HashSet<IngredientData> currentIngredientsSet = new HashSet<IngredientData>(currentIngredients);
        // SetEquals ignores duplicates, so the earlier count check is the only thing that compares
        // how many items there are.
        if (!currentIngredientsSet.SetEquals(ingredients)) {
            return false;
        }

        return true;
    }
}
