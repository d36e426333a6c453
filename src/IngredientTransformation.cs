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
    /// Matches on count, method and how many of each ingredient, so order never matters. For
    /// example, [A, A, B] against [A, B, B] fails.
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
        // SetEquals ignores duplicates, so how many of each there are is compared below.
        if (!currentIngredientsSet.SetEquals(ingredients)) {
            return false;
        }
        foreach (IngredientData ingredient in currentIngredientsSet) {
            if (currentIngredients.FindAll(i => i == ingredient).Count != ingredients.FindAll(i => i == ingredient).Count) {
                return false;
            }
        }

        return true;
    }
}
