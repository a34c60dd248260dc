using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Controls the player's character body
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class FPPlayerController : MonoBehaviour
{
    [Header("Required Fields")]
    public FPSControls inputControls;
    public GameObject pauseMessagePrefab;

    // player speeds
    public float speed = 12f;
    public float sprintSpeedMultiplier = 2f;
    public float jumpHeight = 3f;
    public LayerMask groundLayers = ~(1 << 2);
    
    // collider stats
    public float groundDistance = 0.4f;
    
    // base amount of gravity for player
    public float gravity = -9.81f;

    //Player camera stats
    public float mouseSensitivity = 1f;

    public int maxJumps = 2;
    public bool AllowWallRun = true;
    
    // properties that are reset every frame
    // movement vector
    private Vector2 inputMoveAxis;

    private Vector2 inputLookAxis;

    private float wallDistance;
    
    // indicates if the player is on the ground or a wall
    private bool isGrounded;

    private bool paused;
    private bool isRunning;

    private bool isJumping;

    private bool isWallrunningRight;

    private bool isWallrunningLeft;

    private bool isSprinting;

    private float xRotation;

    private int jumps;

    // the current player speed
    private float currentSpeed;

    private Transform feetPosition;

    private Transform midPosition;
    
    // ray cast
    private RaycastHit groundHit;
    
    // represents character controller of player
    public CharacterController controller;
    private Animator animator;

    private Transform playerCameraTransform;
    private GameObject pauseMessage;
    
    // represents the camera in camera view, also parented to player model
    public GameObject playerCamera;
    
    // minimal UI for whichever weapon the player has equipped
    public GameObject uiCanvas;

    // represents the y force exerted on player by surroundings
    public Vector3 velocity;

    // Awake is called when the script instance is loaded
    void Awake()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        feetPosition = this.transform.Find("Ground Sensor");
        midPosition = this.transform.Find("Mid Sensor");
        playerCamera = transform.Find("FP Camera").gameObject;
        playerCameraTransform = playerCamera.transform;
        uiCanvas = transform.Find("FP UI").gameObject;
        animator = transform.Find("Character Model").GetComponent<Animator>();

        controller = gameObject.GetComponent<CharacterController>();
        inputControls = new FPSControls();
        velocity = new Vector3();
        inputMoveAxis = new Vector2();
        inputLookAxis = new Vector2();
        inputControls.Player.Movement.performed += moveContext => OnMoveInput(moveContext.ReadValue<Vector2>());
        inputControls.Player.Jump.performed += jumpContext => OnJumpInput();
        inputControls.Player.Look.performed += lookContext => OnLookInput(lookContext.ReadValue<Vector2>());
        inputControls.Player.Pause.performed += pauseContext => OnPause();
        inputControls.Player.Sprint.performed += onSprintContext => OnSprint();
        inputControls.Player.Sprint.canceled += offSprintContext => OffSprint();

        paused = false;
        pauseMessage = Instantiate(pauseMessagePrefab, uiCanvas.transform);
        pauseMessage.SetActive(false);
        currentSpeed = speed;
        jumps = maxJumps;
        wallDistance = 0.4f;
    }

    private void OnEnable()
    {
        inputControls.Enable();
    }

    private void OnDisable()
    {
        inputControls.Disable();
    }

    // Update is called once per frame
    void Update()
    {
        if (!paused)
        {
            UpdateState();
            UpdateAnimator();
            Move();
        }

    }

    void UpdateState()
    {
        if (AllowWallRun)
        {
            UpdateWallRun();
        }
        UpdateRunning();
        UpdateSprinting();
        UpdateJumping();
    }

    void UpdateAnimator()
    {
        animator.SetBool("Running", isRunning);
        animator.SetBool("Jumping", isJumping);
        animator.SetBool("Grounded", isGrounded);
    }

    void Move()
    {
        // Cannot move unless input is received (movement direction), it is converted to a valid direction with multiplication of the 
        // direction vectors
        // Adds the right component of the direction and the forward component of the direction
        Vector3 moveDirection = transform.right * inputMoveAxis.x + transform.forward * inputMoveAxis.y;
         
        controller.Move(moveDirection * currentSpeed * Time.deltaTime);
        
        // velocity.y accumulates gravity every frame until the ground check resets it
        velocity.y += gravity * Time.deltaTime;

        // Adjusts the speed by acceleration and time delta
        controller.Move(velocity * Time.deltaTime);

        // If the player is on the ground, reset the velocity
        if (isGrounded && !isJumping && velocity.y < gravity * Time.deltaTime)
        {
            velocity.y = -1f;
            velocity.x = 0f;
            velocity.z = 0f;
        }
    }

    /// <summary>
    /// Called when player gives move input
    /// </summary>
    /// <param name="direction">
    /// Describes the net vertical and horizontal components of the player's move input
    /// Used to orient the direction of the player in game
    /// </param>
    void OnMoveInput(Vector2 direction)
    {
        if (!paused)
        {
            inputMoveAxis = direction;
        }
    }

    /// <summary>
    /// Processes jump input
    /// Behavior:
    /// - Called when player presses jump button. Calculates a jump height and 
    /// the velocity by multiplying a jump magnitude by the gravity constant
    /// </summary>
    void OnJumpInput()
    {
        if (!paused && jumps > 1)
        {
            jumps--;

            if (isWallrunningLeft && !isGrounded)
            {
                velocity = transform.right * jumpHeight * currentSpeed;
                // Jumping on a wall causes the player to slide down, adds modifier to jump height and multiply speed
                velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity * 0.25f);
            }
            else if (isWallrunningRight && !isGrounded)
            {
                velocity = transform.right * -jumpHeight * currentSpeed;
                // Jumping on a wall causes the player to slide down, adds modifier to jump height and multiply speed
                velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity * 0.25f);
            }
            else 
            {
                velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
            }
        }
    }

    /// <summary>
    /// Processes input from the mouse that controls the player's point of view
    /// </summary>
    void OnLookInput(Vector2 direction)
    {
        if (!paused)
        {
            inputLookAxis = direction.normalized * Time.deltaTime;
            // multiplies the direction by the mouse sensitivity
            inputLookAxis = direction * mouseSensitivity;

            // 1 point of the look input direction vector is the equivalent of 1 rotation of the camera around the x axis
            xRotation -= inputLookAxis.y;

            xRotation = Mathf.Clamp(xRotation, -90f, 90f); // maximum amount you can rotate your head either way is -90 to 90
            playerCameraTransform.localRotation = Quaternion.Euler(xRotation, 0f, 0f); // rotates the camera
            transform.Rotate(Vector3.up * inputLookAxis.x); // rotates the entire player in response to look input
        }
    }
    
    /// <summary>
    /// Called when player presses pause menu button (esc in Default Input layout)
    /// </summary>
    void OnPause()
    {
        paused = !paused;
        Cursor.visible = paused;
        pauseMessage.SetActive(paused);
        if (paused)
        {
            Time.timeScale = 0.0f;
            Cursor.lockState = CursorLockMode.None;
            
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Time.timeScale = 1.0f;
        }
    }
    
    /// <summary>
    /// Called when player presses the sprint button (L_Shift in Default Input layout)
    /// </summary>
    void OnSprint()
    {
        isSprinting = true;
    }

    /// <summary>
    ///  Called when the player releases the sprint button (L_Shift in Default Input layout)
    /// </summary>
    void OffSprint()
    {
        isSprinting = false;
    }
    

    /// <summary>
    /// Updates the wall target's walkability. Walkability is assigned when the player is about to touch the wall
    /// </summary>
    void UpdateWallRun()
    {
        isWallrunningLeft = Physics.Raycast(midPosition.position, -midPosition.right, wallDistance, ~(1 << 2)) && Physics.Raycast(feetPosition.position, -midPosition.right, wallDistance, ~(1 << 2));
        isWallrunningRight = Physics.Raycast(midPosition.position, midPosition.right, wallDistance, ~(1<<2)) && Physics.Raycast(feetPosition.position, midPosition.right, wallDistance, ~(1<<2));
        if(isJumping)
        { 
            if (isWallrunningRight || isWallrunningLeft) 
            {
                jumps = maxJumps;
                velocity.y -= gravity * 0.5f * Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Updates the player's running state based on inputMoveAxis
    /// </summary>
    void UpdateRunning()
    {
        if(isGrounded && inputMoveAxis == Vector2.zero) {
            isRunning = false;
        } else {
            isRunning = true;
        }

    }

    /// <summary>
    /// Updates the player's sprinting speed
    /// </summary>
    void UpdateSprinting()
    {
        if (isSprinting && isGrounded)
        {
            currentSpeed = speed * sprintSpeedMultiplier;
        } else if (isGrounded)
        {
            currentSpeed = speed;
        }
    }

    /// <summary>
    /// Updates the player's jumping state.
    /// Called every frame.
    /// </summary>
    void UpdateJumping()
    {
        if (Physics.Raycast(feetPosition.transform.position, -1 * feetPosition.transform.up, out groundHit, groundDistance, groundLayers)) {
            isGrounded = true;
            jumps = maxJumps;
        } else {
            isGrounded = false;
            isJumping = true;
        }
        if (isJumping && isGrounded && velocity.y < 0) {
            isJumping = false;
        }
    }
}
