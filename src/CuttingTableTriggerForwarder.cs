/*
 * Passes trigger enter and exit events from a child collider to the CuttingTable on its parent
 * object. That table is found once at Start, so the parent must carry one.
 */
using UnityEngine;

public class CuttingTableTriggerForwarder : MonoBehaviour
{
    public CuttingTable parent;
    // Start is called before the first frame update
    public void Start()
    {
        parent = transform.parent.GetComponent<CuttingTable>();
    }
    public void OnTriggerEnter2D(Collider2D other) {
        parent.OnTriggerEnterChild2D(other);
    }

    public void OnTriggerExit2D(Collider2D other) {
        parent.OnTriggerExitChild2D(other);
    }
}
