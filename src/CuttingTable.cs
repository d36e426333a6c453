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
        // The bar shows while cutting is in progress, so a second Cut call then does nothing.
        if (ingredient != null && !ingredient.isCut && !progressBarCanvas.activeSelf) {
            StartCoroutine(CutIngredient());
        }
    }

    private IEnumerator CutIngredient()
    {
        Debug.Log("Cutting ingredient...");
        Cuttable item = ingredient;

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
        // Marks the item that was being cut, even if it has left the table since.
        item.isCut = true;
    }
}

// this is used because trigger functions does not work on the parent GameObject.
