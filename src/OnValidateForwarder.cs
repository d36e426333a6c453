/*
 * When edited in the Inspector, takes the first MonoBehaviour on the parent object and, only if
 * that one is a CameraBoundUpdater, has it rebuild its collider bounds.
 */
using UnityEngine;

public class OnValidateForwarder: MonoBehaviour
{
    public MonoBehaviour parent;
    void OnValidate()
    {
        MonoBehaviour parent = transform.parent.GetComponent<MonoBehaviour>();
        if(parent != null)
        {
            if(parent is CameraBoundUpdater)
            {
                ((CameraBoundUpdater)parent).ValidateData();
            }
        }
    }
}
