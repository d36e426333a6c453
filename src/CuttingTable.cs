using System.Collections;
using UnityEngine;

public class CuttingTable : MonoBehaviour
{
    public float cuttingTime = 3.0f;
    public Cuttable ingredient;
    public Collider2D tableCollider;
    public ProgressBar progressBar;
    public GameObject progressBarCanvas;
    
    // Start is called before the first frame update
    void Start()
    {
        tableCollider = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Holds only the first cuttable item to arrive. Others are ignored until that item leaves.
    /// </summary>
    public void OnTriggerEnterChild2D(Collider2D collision)
    {
        Cuttable c = collision.GetComponent<Cuttable>();
        if (c != null && ingredient == null)
        {
            ingredient = c;
        }

    }

    public void OnTriggerExitChild2D(Collider2D collision)
    {
        // Only the held item clears the slot. A null ingredient matches any object that has no
        // Cuttable component.
        if (collision.GetComponent<Cuttable>() == ingredient)
        {
            ingredient = null;
        }
    }

    public void Cut() 
    {
        // Nothing stops a second Cut call while cutting is in progress, so overlapping coroutines
        // can run on the same item.
        if (ingredient != null && !ingredient.isCut) {
            StartCoroutine(CutIngredient());
        }
    }

    private IEnumerator CutIngredient()
    {
        Debug.Log("Cutting ingredient...");

        float cuttingProgress = 0f;
        progressBarCanvas.gameObject.SetActive(true);
        
        while (cuttingProgress < cuttingTime)
        {
            cuttingProgress += Time.deltaTime;
            progressBar.SetProgress(cuttingProgress / cuttingTime);
            yield return null;
        }

        // Ensure progress bar is full before cutting is complete
        progressBar.SetProgress(1f); // 100%
        progressBarCanvas.gameObject.SetActive(false);
        // Marks the item as cut even if it has left the table. If it left, ingredient is null
        // here.
        ingredient.isCut = true;
    }
}

// this is used because trigger functions does not work on the parent GameObject.
