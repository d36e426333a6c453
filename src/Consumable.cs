/*
 * Defines an asset that names a consumable, its ingredients, cooking time and instructions. A
 * component points at one such asset, and consumables are compared by which asset they reference.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewConsumable", menuName = "Consumable")]
public class ConsumableData : ScriptableObject
{
    public ConsumableType type;
    public string consumableName;
    public List<IngredientData> ingredients;
    public float cookingTime;
    public List<string> instructions;
}

public class Consumable : MonoBehaviour
{
    public ConsumableData consumableData;

    /// <summary>
    /// True only when both refer to the very same ConsumableData asset, so two assets with
    /// identical fields still count as different.
    /// </summary>
    public bool isSameConsumable(Consumable consumable)
    {
        if(consumableData == consumable.consumableData)
        {
            return true;
        }
        return false;
    }

    public bool isSameConsumable(ConsumableData consumableData)
    {
        if(this.consumableData == consumableData)
        {
            return true;
        }
        return false;
    }
}
