using UnityEngine;

/// <summary>
/// Shows how much of a cut or a cook is done by stretching its fill along x.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Transform fill;

    public void SetProgress(float progress)
    {
        fill.localScale = new Vector3(Mathf.Clamp01(progress), fill.localScale.y, fill.localScale.z);
    }
}
