/*
 * Lets the player carry an object. Grab turns off gravity and freezes vertical movement, and while
 * the object is held, each frame places it beside the player on the side they face. Release
 * restores normal physics and drops the player references. The player's collider and
 * PlayerMovement component are read at grab time and used for positioning.
 */
using UnityEngine;

public class Grabbable : MonoBehaviour
{
    public bool isGrabbed = false;
    public Transform player;
    public PlayerMovement playerMovement;
    public Collider2D playerCollider;
    public Collider2D objectCollider;
    public Vector2 offset = new Vector2(0f, 0.2f);
    Rigidbody2D rb;

    void Awake()
    {
        objectCollider = GetComponent<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        if(rb != null)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.gravityScale = 1;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;

        }
    }
    void Start()
    {
        
    }

    void Update()
    {
        if (isGrabbed && player != null)
        {      
            PositionToPlayer(playerMovement.IsFacingLeft());
        }
    }

    /// <summary>
    /// The player transform needs a Collider2D and a PlayerMovement, since positioning reads both
    /// straight away.
    /// </summary>
    public void Grab(Transform playerTransform)
    {
        if(rb != null) {
            rb.gravityScale = 0;
            rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        }
        
        player = playerTransform;
        
        playerCollider = player.GetComponent<Collider2D>();
        playerMovement = player.GetComponent<PlayerMovement>();
        
        isGrabbed = true;
        PositionToPlayer(playerMovement.IsFacingLeft());
    }

    public void Release()
    {
        if(rb != null) {
            rb.gravityScale = 1;
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        
        player = null;
        
        playerCollider = null;
        playerMovement = null;
        
        isGrabbed = false;
    }

    /// <summary>
    /// Places the object edge to edge with the player by shifting it by both half-widths, then adds
    /// offset, which is not mirrored. For example, with the player at x 0, half-width 0.5 and
    /// object half-width 0.25, facing right gives x 0.75 and facing left gives x -0.75, both raised
    /// 0.2 by the default offset.
    /// </summary>
    private void PositionToPlayer(bool isLeft)
    {
        //put the object in front of the player
        float playerWidth = playerCollider.bounds.extents.x;
        float objectWidth = objectCollider.bounds.extents.x;
        Vector3 newPosition;
        if(isLeft)
        {
            newPosition = player.position - new Vector3(playerWidth + objectWidth, 0, 0) + new Vector3(offset.x, offset.y, 0);
        }
        else {
            newPosition = player.position + new Vector3(playerWidth + objectWidth, 0, 0) + new Vector3(offset.x, offset.y, 0);
        }

        transform.position = newPosition;
    }
}
