using UnityEngine;

public class PlayerJump : MonoBehaviour
{
    public float jumpForce = 10;
    public Rigidbody jumpingRigidbody;

    public TriggerSensor footSensor;
    public int numberOfJumps = 1;
    int jumps = 0;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if(footSensor.triggered)
        {
            jumps = numberOfJumps;
        }
    }

    public void OnJump(UnityEngine.InputSystem.InputAction.CallbackContext jumpContext)
    {
        if ((jumps > 0) && jumpContext.started)
        {
            jumps--;
            footSensor.ResetTrigger();
            jumpingRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }
}
