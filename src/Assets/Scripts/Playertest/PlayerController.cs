/*
 * Moves the player from Input System callbacks. OnMove stores the input vector, sets the moving
 * flag and turns the sprite. OnRun turns running on when the action starts and off when it is
 * canceled. FixedUpdate sets horizontal velocity from the input and current speed and keeps the
 * vertical velocity. The property setters copy each flag into the animator, and E toggles a "sit"
 * animator bool that does not change speed here.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController : MonoBehaviour
{
    Vector2 moveInput;
    public float walkSpeed = 5f;
    public float runSpeed = 8f;
    public bool isSit;
    [SerializeField] private bool isMoving = false;

    [SerializeField] private bool isRuning = false;
    Rigidbody2D rb;

    Animator Anim;
    /// <summary>
    /// Returns 0 when not moving, even if the run flag is held, and otherwise runSpeed or
    /// walkSpeed.
    /// </summary>
    public float CurrentMoveSpeed
    {
        get
        {
            if (ISMoving)
            {
                if (IsRuning)
                {
                    return runSpeed;
                }
                else
                {
                    return walkSpeed;
                }
            }
            return 0;
        }
    }
    public bool ISMoving
    {
        get { return isMoving; }
        private set
        {
            isMoving = value;
            Anim.SetBool("isMoving", value);
        }
    }
    public bool IsRuning
    {
        get { return isRuning; }
        private set
        {
            isRuning = value;
            Anim.SetBool("isRunning", value);
        }
    }
    public bool isFacingRight = true;

    public bool IsFacingRight { get => isFacingRight; private set
    {
        if (isFacingRight != value)
        {
            // Flips the sign of the x scale only when the facing actually changes, so setting the
            // same value twice does not flip it back.
            transform.localScale *= new Vector2(-1, 1);
        }
        isFacingRight = value;
    } }
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        Anim = GetComponent<Animator>();

    }
    private void FixedUpdate()
    {
        // Example: input x 0.5 while walking at 5 gives a horizontal speed of 2.5.
        rb.velocity = new Vector2(moveInput.x * CurrentMoveSpeed, rb.velocity.y);
    }
    private void Update()
    {
        sit();
    }

    public void OnMove(InputAction.CallbackContext context)
    {
        moveInput = context.ReadValue<Vector2>();

        // Any non-zero vector counts as moving, including one that is purely vertical, though that
        // adds no horizontal speed.
        ISMoving = moveInput != Vector2.zero;

        setFacing(moveInput);
    }
    /// <summary>
    /// An input x of zero leaves the facing as it was.
    /// </summary>
    private void setFacing(Vector2 moveInput)
    {
        if (moveInput.x > 0 && !IsFacingRight)
        {
            IsFacingRight = true;
        }
        else if (moveInput.x < 0 && IsFacingRight)
        {
            IsFacingRight = false;
        }
    }
    public void OnRun(InputAction.CallbackContext context)
    {
        // Only the started and canceled phases change the flag; performed callbacks are ignored.
        if (context.started)
        {
            IsRuning = true;
        }
        else if (context.canceled)
        {
            IsRuning = false;
        }
    }
    private void sit()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            isSit = !isSit;
            Anim.SetBool("sit", isSit);
        }
    }

}
