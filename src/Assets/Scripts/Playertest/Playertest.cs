/*
 * Controls the player's main platforming. Update checks for a wall, handles crouching, flips the
 * sprite, feeds animator bools and runs wall sliding and wall jumping; FixedUpdate applies walk,
 * run or crouch speed and the jump. Grounding comes from trigger contacts with objects tagged
 * "Ground", and staying in a "Ham" trigger forces a crouch that shrinks the box collider. Other
 * components share its flags: ComboAttack reads isCrouching and writes canMove, MP writes
 * isRunning and is checked here before running, and Health disables the whole component.
 */
using UnityEngine;

public class Playertest : MonoBehaviour
{
    [Header("Run,Walk,Jump")]
    [SerializeField] private float speedWalk = 2f;
    [SerializeField] private float speedRun;
    [SerializeField] private float powerJump;
    private bool hasJumped = false;
    private bool isFacingRight = true;
    /// <summary>
    /// Set only in Move, so while canMove is false it keeps its last value, which Flip, Run and the
    /// animator still use.
    /// </summary>
    public float hozion;
    public bool isRunning = false;
    /// <summary>
    /// Gates only Move; Run and the jump in FixedUpdate still run while it is false.
    /// </summary>
    [HideInInspector] public bool canMove = true;

    [SerializeField] private bool grounded;
    [SerializeField] private Transform checkGround;
    private bool isGround;

    MP MPPlayer;

    [SerializeField] private LayerMask wallLayer;
    [SerializeField] private Transform wallCheck;

    private bool isWallSliding;

    [Header("Slid Wall")]
    [SerializeField] private float wallSlidingSpeed = 2f;

    [Header("Wall Jump")]
    private bool isWallJumping;
    [SerializeField] private float wallJumpingDirection;
    [SerializeField] private float wallJumpingCounter;
    /// <summary>
    /// Grace time after leaving a wall during which Space still triggers a wall jump.
    /// </summary>
    [SerializeField] private float wallJumpingTime = 0.2f;
    /// <summary>
    /// How long after a wall jump Move, Run and Sit stay blocked so the jump's horizontal push is
    /// kept.
    /// </summary>
    [SerializeField] private float wallJumpingDuration = 0.4f;
    public Vector2 wallJumpingPower = new Vector2(2, 4);
    [SerializeField] private float lengthPointCheck;

    [SerializeField] private bool checkCheckWall;

    [Header("Sit")]
    [SerializeField] private float speedSit;
    private Vector2 originalColliderSize;
    private Vector2 originalColliderOffset;
    public bool isCrouching;

    private float hozionS;
    // components

    private BoxCollider2D boxCollider;
    private Rigidbody2D r2d;
    private Animator Anim;
    void Awake()
    {
        r2d = GetComponent<Rigidbody2D>();
        r2d.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        Anim = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
        MPPlayer = GetComponent<MP>();
    }

    private void Start()
    {
        // The standing collider is stored here, and each crouch offset is worked out from these
        // values.
        originalColliderOffset = boxCollider.offset;
        originalColliderSize = boxCollider.size;
    }

    void Update()
    {
        checkCheckWall = CheckWall();
        if (!isWallJumping)
        {
            Sit();
        }
        Flip();
        Anim.SetBool("isWalk", hozion != 0);
        Anim.SetBool("isGround", grounded);

        WallSile();
        WallJump();
    }

    private void FixedUpdate()
    {
        if (!isWallJumping)
        {
            if (canMove)
            {
                Move();
            }
            Run();
        }
        // Jumping is blocked only by hasJumped, which is cleared only when a "Ground" trigger is
        // touched, so holding Space after landing jumps again.
        if (Input.GetKey(KeyCode.Space) && !hasJumped)
        {
            Jump();
            hasJumped = true;
        }
    }

    private void Move()
    {

        hozion = Input.GetAxis("Horizontal");
        // Crouching takes priority over running, and running over walking.
        float currentSpeed = isCrouching ? speedSit : (isRunning ? speedRun : speedWalk);
        r2d.velocity = new Vector2(hozion * currentSpeed, r2d.velocity.y);
        Anim.SetBool("isCrouch", isCrouching && hozion != 0);
    }

    public void Flip()
    {
        if ((isFacingRight && hozion < 0) || (!isFacingRight && hozion > 0))
        {
            isFacingRight = !isFacingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }

    private void Run()
    {
        // Overwrites the velocity Move set with run speed, but only while Shift is held, the
        // player moves sideways, is not crouching and has mana left.
        if (Input.GetKey(KeyCode.LeftShift) && hozion != 0 && !isCrouching && MPPlayer.currentMP > 0)
        {
            r2d.velocity = new Vector2(hozion * speedRun, r2d.velocity.y);
            isRunning = true;
        }
        else
        {
            isRunning = false;
        }
        Anim.SetBool("isRun", isRunning);
    }

    private void Jump()
    {
        r2d.velocity = new Vector2(r2d.velocity.x, powerJump);
        // Cleared at once; OnTriggerStay2D sets it again while the player still overlaps ground.
        grounded = false;
        Anim.SetTrigger("isJumping");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ground"))
        {
            grounded = true;
            hasJumped = false;
        }
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Ground"))
        {
            grounded = true;
            hasJumped = false;
        }
        if (other.gameObject.CompareTag("Ham") && !isCrouching)
        {
            isCrouching = true;
            Anim.SetBool("Crouch", isCrouching);
            // Example: with a standing height of 1 and offset 0, the height becomes 0.66 and the
            // offset -0.17, so the bottom edge stays at -0.5; the !isCrouching test keeps repeated
            // Stay calls from shrinking it again.
            boxCollider.size = new Vector2(boxCollider.size.x, boxCollider.size.y * 0.66f);
            boxCollider.offset = new Vector2(boxCollider.offset.x, originalColliderOffset.y - (originalColliderSize.y - boxCollider.size.y) / 2);
            Sit();
        }
    }

    private bool CheckWall()
    {
        // The returned Collider2D counts as true when any collider on wallLayer overlaps the
        // circle.
        return Physics2D.OverlapCircle(wallCheck.position, lengthPointCheck, wallLayer);
    }

    private void OnDrawGizmosSelected()
    {
        if (wallCheck != null)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(wallCheck.position, lengthPointCheck);
        }
    }
    private void WallSile()
    {
        if (CheckWall() && !grounded && hozion != 0)
        {
            isWallSliding = true;

            // Limits only the fall speed to wallSlidingSpeed; rising speed is left unchanged.
            r2d.velocity = new Vector2(r2d.velocity.x, Mathf.Clamp(r2d.velocity.y, -wallSlidingSpeed, float.MaxValue));
        }
        else
        {
            isWallSliding = false;
        }
    }
    private void WallJump()
    {
        if (isWallSliding)
        {
            isWallJumping = false;
            // The jump points opposite the current x scale: a scale of 1 gives -1, away from a
            // wall on the right. A larger scale also multiplies the horizontal power.
            wallJumpingDirection = -transform.localScale.x;
            wallJumpingCounter = wallJumpingTime;
            // Cancels any pending StopWallJumping while sliding, so it cannot cut short a wall
            // jump made later.
            CancelInvoke("StopWallJumping");
        }
        else
        {
            // Counts down the grace window after the slide ends; once it is zero or less, Space no
            // longer wall-jumps.
            wallJumpingCounter -= Time.deltaTime;
        }
        if (Input.GetKeyDown(KeyCode.Space) && wallJumpingCounter > 0f)
        {
            Anim.SetTrigger("isJumping");
            isWallJumping = true;
            r2d.velocity = new Vector2(wallJumpingDirection * wallJumpingPower.x, wallJumpingPower.y);
            wallJumpingCounter = 0f;

            // After the jump, turns the sprite to face the jump direction when its scale still
            // points the other way.
            if (transform.localScale.x != wallJumpingDirection)
            {
                isFacingRight = !isFacingRight;
                Vector3 scale = transform.localScale;
                scale.x *= -1;
                transform.localScale = scale;
            }
            // Restores normal movement after wallJumpingDuration seconds.
            Invoke("StopWallJumping", wallJumpingDuration);
        }
    }
    private void StopWallJumping()
    {
        isWallJumping = false;
    }

    // Sit
    private void Sit()
    {
        // S toggles the crouch only while grounded; standing up brings back the exact stored
        // collider.
        if (Input.GetKeyDown(KeyCode.S) && grounded)
        {
            isCrouching = !isCrouching;
            Anim.SetBool("Crouch", isCrouching);
            if (isCrouching)
            {
                Anim.SetBool("isWalk", false);


                boxCollider.size = new Vector2(boxCollider.size.x, boxCollider.size.y * 0.66f);
                boxCollider.offset = new Vector2(boxCollider.offset.x, originalColliderOffset.y - (originalColliderSize.y - boxCollider.size.y) / 2);
            }
            else
            {
                boxCollider.size = originalColliderSize;
                boxCollider.offset = originalColliderOffset;
            }
        }
    }
}
