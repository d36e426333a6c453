/*
 * Marks an object as cuttable; isCut records that a cutting table finished cutting it.
 */
using UnityEngine;

public class Cuttable : MonoBehaviour
{
    public bool isCut = false;
}
