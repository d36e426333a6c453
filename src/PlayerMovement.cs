using UnityEngine;

/// <summary>
/// Walks the player along x with the Horizontal axis. The player keeps facing the way it last
/// moved.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public float speed = 5f;
    bool facingLeft = false;

    void Update()
    {
        float move = Input.GetAxisRaw("Horizontal");
        transform.position += new Vector3(move * speed * Time.deltaTime, 0, 0);
        if(move != 0)
        {
            facingLeft = move < 0;
        }
    }

    public bool IsFacingLeft()
    {
        return facingLeft;
    }
}
