/*
 * Pairs an ingredient asset (name, sprite, quantity) with a scene object. The object shows the
 * asset's name on a child text label and takes the asset's sprite at Start.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(fileName = "NewIngredient", menuName = "Ingredient")]
public class IngredientData : ScriptableObject
{
    public string ingredientName;
    public Sprite sprite;
    public int quantity = 1;
}

public class Ingredient : MonoBehaviour
{
    public IngredientData ingredientData;
    Rigidbody2D rb;
    public TMP_Text ingredientNameText;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if(rb != null)
        {
            rb.gravityScale = 1;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        // The label is found here, so UpdateText calls made earlier only work if
        // ingredientNameText was already assigned on the object.
        ingredientNameText = GetComponentInChildren<TMP_Text>();

        UpdateText();

        if(ingredientData != null)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            // The sprite is replaced and tinted white only when the asset has one; otherwise the
            // renderer keeps its current sprite and colour.
            if(ingredientData.sprite != null)
            {
                spriteRenderer.sprite = ingredientData.sprite;
                spriteRenderer.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Does nothing while either the data or the label is missing.
    /// </summary>
    public void UpdateText()
    {
        if(ingredientData != null && ingredientNameText != null)
        {
            ingredientNameText.text = ingredientData.ingredientName;
        }
    }

    /// <summary>
    /// Showing and hiding toggle the label's enabled flag and leave its text unchanged.
    /// </summary>
    public void ShowText()
    {
        if(ingredientNameText != null)
        {
            ingredientNameText.enabled = true;
        }
    }

    public void HideText()
    {
        if(ingredientNameText != null)
        {
            ingredientNameText.enabled = false;
        }
    }

    void OnValidate()
    {
        UpdateText();
    }
}
