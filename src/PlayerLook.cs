using UnityEngine;
using UnityEngine.InputSystem; //Input System is a library


public class PlayerLook : MonoBehaviour
{
    [Header("Dependencies")]
    public Transform pivot;

    [Header("Configurable")]
    [Range(1f, 500f)] public float mouseSensitivity = 250f;
    private float yMultiplier = -1f, xMultiplier = 1f;
    public bool lockCursor, invertY, invertX;
    
    private Vector2 lookInput;
    public Vector3 rotation;

    private void Start() 
    {
        if(lockCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        if(invertY)
        {
            yMultiplier = 1f;
        }

        if(invertX)
        {
            xMultiplier = -1f;
        }
    }

    private void Update()
    {
        UpdateRotation();
        ClampRotation();

        //Apply rotation transformations to pivot reference
        pivot.rotation = Quaternion.Euler(rotation);
    }

    public void OnLook(InputAction.CallbackContext lookContext)
    {
        //ReadValue is reading the current input
        //the input is normalized
        lookInput = lookContext.ReadValue<Vector2>().normalized;
    }

    public void UpdateRotation()
    {
        rotation.y += lookInput.x * xMultiplier * mouseSensitivity * Time.deltaTime;
        rotation.x += lookInput.y * yMultiplier * mouseSensitivity * Time.deltaTime;
    }

    public void ClampRotation()
    {
        //Don't want to do a 180 deg flip with camera movement
        rotation.x = Mathf.Clamp(rotation.x, -90f, 90f);
    }

}
