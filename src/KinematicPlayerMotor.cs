/*
 * Moves a CharacterController from stored input. Each Update refreshes state flags from a ground
 * sphere check, then builds a velocity from input, sprint, jumps and gravity, then applies it
 * scaled by deltaTime. The input callbacks only store values, so the three steps must run in this
 * order.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class KinematicPlayerMotor : MonoBehaviour {
	[Header("Dependencies")]
	public Transform feetTransform;
	public CharacterController controller;
	
	[Space]
	[Header("Configurable")]
	public float speed = 12f;
	public bool allowSprint = true;
	public float sprintSpeedMultiplier = 2f;
	public float jumpHeight = 3f;
	public float maxGroundDistance = 0.4f;
	public LayerMask groundLayers = -5;
	public float gravityMultiplier = 1f;
	public bool allowJump = true;
	public int maxJumps = 2;
	
	private Vector2 inputMoveAxis;
	private bool jumpInput;
	private bool sprintInput;
	private bool jumpTrigger;
	private int jumps;
	private float currentSpeed;

	private RaycastHit groundHit;
	private Vector3 moveVector;
	private float verticalVelocity;

	[Space] 
	[Header("State Flags")] 
	public bool isMoving;
	public bool isGrounded;
	public bool isRunning;
	public bool isAirborne;
	public bool isSprinting;

	private void Start() {
		jumps = maxJumps;
		currentSpeed = speed;
	}

	private void Update() {
		UpdateState();
		CalculateMove();
		Move();
	}

	private void UpdateState() {
		CheckMoving();
		CheckGrounded();
		CheckRunning();
		CheckAirborne();
		CheckSprinting();

		// Touching ground refills the count, so maxJumps 2 gives two jumps per landing, and the
		// second may be in the air.
		if (isGrounded) {
			jumps = maxJumps;
		}
	}

	private void CalculateMove() {
		if (isAirborne) {
			verticalVelocity -= Physics.gravity.magnitude * gravityMultiplier * Time.deltaTime;
		}
		
		// This clears any fall speed while grounded. The jump check runs later, so a jump in the
		// same frame overrides it.
		if (isGrounded && verticalVelocity <= 0) {
			verticalVelocity =  0.01f;
		}

		if (isSprinting) {
			currentSpeed = speed * sprintSpeedMultiplier;
		}

		// Speed only resets on the ground, so a jump started while sprinting keeps sprint speed in
		// the air.
		if (isGrounded && !isSprinting) {
			currentSpeed = speed;
		}

		// jumpTrigger makes one press give one jump even while held. A press with no jumps left
		// stays pending, and if the button is still held when jumps refill on landing, the jump
		// fires then.
		if (jumpInput && jumpTrigger && jumps > 0) {
			jumps--;
			jumpTrigger = false;
			// This equals sqrt(2 * g * gravityMultiplier * jumpHeight), so jumpHeight 3 with g 9.81
			// and multiplier 1 gives about 7.67 units/s, and the peak is jumpHeight.
			verticalVelocity = Mathf.Sqrt(jumpHeight * -2 * -Physics.gravity.magnitude * gravityMultiplier);
		}
		
		moveVector = Vector3.zero;
		
		moveVector += transform.right * inputMoveAxis.x * currentSpeed;
		moveVector += transform.forward * inputMoveAxis.y * currentSpeed;
		moveVector += transform.up * verticalVelocity;
	}

	private void Move() {
		controller.Move(moveVector * Time.deltaTime);
	}

	public void OnMoveInput(InputAction.CallbackContext moveContext) {
		// The input is normalized, so diagonal movement is no faster than straight movement.
		inputMoveAxis = moveContext.ReadValue<Vector2>().normalized;
	}

	public void OnSprintInput(InputAction.CallbackContext sprintContext) {
		sprintInput = sprintContext.ReadValueAsButton();
	}
	
	public void OnJumpInput(InputAction.CallbackContext jumpContext) {
		jumpInput = jumpContext.ReadValueAsButton();
		if (jumpInput)
		{
			jumpTrigger = true;
		}
	}
	
	void CheckMoving() {
		isMoving = inputMoveAxis != Vector2.zero;
	}

	void CheckGrounded() {
		isGrounded = Physics.CheckSphere(feetTransform.position, maxGroundDistance, groundLayers, QueryTriggerInteraction.Ignore);
	}

	void CheckRunning() {
		isRunning = isGrounded && isMoving;
	}

	void CheckAirborne() {
		isAirborne = !isGrounded;
	}

	void CheckSprinting() {
		isSprinting = sprintInput && isGrounded;
	}

	void OnDrawGizmos() {
		Gizmos.DrawSphere(feetTransform.position, maxGroundDistance);
	}
}
