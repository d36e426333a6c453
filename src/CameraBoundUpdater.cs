/*
 * Keeps a four-point PolygonCollider2D in step with the left, right, top and bottom fields,
 * rewriting its corners when the values change in the Inspector. It draws the same rectangle as a
 * green gizmo while the object is selected. OnValidateForwarder on a child object can also call
 * ValidateData.
 */
using UnityEngine;

public class CameraBoundUpdater : MonoBehaviour
{
    public PolygonCollider2D cameraBound;
    public float left;
    public float right;
    public float top;
    public float bottom;

    /// <summary>
    /// Uses a collider on this object when none is assigned. It leaves the shape alone unless the
    /// collider has exactly four points. Corners go clockwise from top-left: left -5, right 5, top
    /// 3, bottom -3 gives (-5,3), (5,3), (5,-3), (-5,-3).
    /// </summary>
    public void ValidateData()
    {
        if(cameraBound == null)
        {
            cameraBound = GetComponent<PolygonCollider2D>();
            if(cameraBound == null)
            {
                Debug.LogError("No Polygon Collider 2D found");
                return;
            }
        }

        Vector2[] points = cameraBound.points;
        if(points.Length != 4)
        {
            Debug.LogError("Camera Bound must have 4 points");
            return;
        }

        points[0] = new Vector2(left, top);
        points[1] = new Vector2(right, top);
        points[2] = new Vector2(right, bottom);
        points[3] = new Vector2(left, bottom);

        // Assigning the edited array back is what updates the collider's shape.
        cameraBound.points = points;
    }

    public void OnValidate()
    {
        ValidateData();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector2(left, top), new Vector2(right, top));
        Gizmos.DrawLine(new Vector2(right, top), new Vector2(right, bottom));
        Gizmos.DrawLine(new Vector2(right, bottom), new Vector2(left, bottom));
        Gizmos.DrawLine(new Vector2(left, bottom), new Vector2(left, top));
    }
}
