/*
 * A single persistent manager that other components reach through the static instance. At Start it
 * finds the player by tag and loads every IngredientData and IngredientTransformation asset from
 * Resources; Cookware then searches these through CheckTransformation. Each frame it finds the
 * name label and book if needed, toggles the book on B and quits on Escape. It also owns the
 * on-screen object name: SetObjectNameText lets higher-priority callers hold the label against
 * lower ones until ClearObjectNameText resets it.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject player;
    public Vector2 playerSpawnPoint;

    public GameObject book;
    public TMP_Text objectNameText;
    public string objectName;
    public string objectNameAssigner;

    public Color ingredientNameColor = Color.yellow;
    public Color ingredientBoxNameColor = Color.green;
    public Color cookwareNameColor = Color.black;

    public List<IngredientData> ingredientDataList = new List<IngredientData>();
    public List<IngredientTransformation> ingredientTransformationList = new List<IngredientTransformation>();
    public GameObject ingredientPrefab;

    /// <summary>
    /// The first instance keeps the static reference, and any later copy destroys its own object.
    /// DontDestroyOnLoad keeps the manager across scene loads.
    /// </summary>
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        } else {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        if(player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        GatherIngredientData();
        GatherIngredientTransformationData();
    }

    void OnValidate()
    {
        // Runs in the editor, and skips the label while objectNameText is unassigned.
        if(objectNameText != null)
        {
            objectNameText.text = objectName;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // These lookups by name repeat every frame until found, so the scene needs an object named
        // ObjectNameText and a Canvas with a child named Book.
        if(objectNameText == null)
        {
            objectNameText = GameObject.Find("ObjectNameText").GetComponent<TMP_Text>();
        }
        if(book == null)
        {
            book = GameObject.Find("Canvas").transform.Find("Book").gameObject;
        }
        if(Input.GetKeyDown(KeyCode.B))
        {
            Debug.Log("Open or close the book");
            book.SetActive(!book.activeSelf);
        }
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneLoader.instance.QuitGame();
        }
    }
    
    /// <summary>
    /// Priority from highest: Cookware, Grabbed, Ingredient, IngredientBox. A caller takes the
    /// label only if the current assigner does not outrank it. For example, while Grabbed holds it,
    /// an Ingredient call is ignored but a Cookware call replaces it. Any other caller string does
    /// nothing.
    /// </summary>
    public void SetObjectNameText(string name, string caller)
    {
        if(objectNameText != null)
        { 
            if (caller == "Cookware")
            {
                objectNameAssigner = caller;
                objectNameText.color = cookwareNameColor;
                objectName = name;
                objectNameText.text = objectName;
            }
            else if (caller == "Grabbed" && objectNameAssigner != "Cookware")
            {
                objectNameAssigner = caller;
                objectNameText.color = ingredientNameColor;
                objectName = name; 
                objectNameText.text = objectName;
            }
            else if (caller == "Ingredient" && objectNameAssigner != "Grabbed" && objectNameAssigner != "Cookware")
            {
                objectNameAssigner = caller;
                objectNameText.color = ingredientNameColor;
                objectName = name;
                objectNameText.text = objectName;
            }
            else if (caller == "IngredientBox" && objectNameAssigner != "Ingredient" && objectNameAssigner != "Grabbed" && objectNameAssigner != "Cookware")
            {
                objectNameAssigner = caller;
                objectNameText.color = ingredientBoxNameColor;
                objectName = name;
                objectNameText.text = objectName;
            }
        }
    }

    /// <summary>
    /// Clearing the assigner too means any caller can take the label afterwards.
    /// </summary>
    public void ClearObjectNameText()
    {
        if(objectNameText != null)
        {
            objectNameText.text = "";
            objectName = "";
            objectNameAssigner = "";
        }
    }

    /// <summary>
    /// Returns the first fitting transformation in list order, so when two recipes fit the same
    /// ingredients and method the earlier one wins; null when none fit.
    /// </summary>
    public IngredientTransformation CheckTransformation(List<IngredientData> currentIngredients, CookingMethod currentMethod)
    {   
        foreach(IngredientTransformation transformation in ingredientTransformationList) {
            if(transformation.CanTransform(currentIngredients, currentMethod)) {
                return transformation;
            }
        }
        
        return null;
    }

    public void RestartScene()
    {
        SceneLoader.instance.ReloadScene();
    }

    public void NextScene()
    {
        SceneLoader.instance.LoadNextScene();
    }

    [ContextMenu("Gather Ingredient Data")]
    public void GatherIngredientData()
    {
        // The empty path loads matching assets from every Resources folder; the ContextMenu
        // attribute also lets this run from the Inspector.
        ingredientDataList = new List<IngredientData>(Resources.LoadAll<IngredientData>(""));
    }

    [ContextMenu("Gather Ingredient Transformation Data")]
    public void GatherIngredientTransformationData()
    {
        ingredientTransformationList = new List<IngredientTransformation>(Resources.LoadAll<IngredientTransformation>(""));
    }
    /// <summary>
    /// Marks the spawn point in the Scene view with a red wire sphere of radius 0.5.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(playerSpawnPoint, 0.5f);
    }
}
