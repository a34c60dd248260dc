/*
 * Locks the cursor in Start and then turns a Cinemachine FreeLook camera from look input. OnLook
 * takes Input System callback contexts and adds directly to the camera's X and Y axis values.
 */
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(CinemachineFreeLook))]
public class FreeLookAddon : MonoBehaviour
{
    [Range(0, 10)] public float LookSpeed = 1;
    [Range(0, 10)] public float horizontalSensitivity = 1;
    [Range(0, 10)] public float verticalSensititivy = 1;
    public bool invertY;

    private CinemachineFreeLook freeLook;

    public void Start()
    {
        freeLook = GetComponent<CinemachineFreeLook>();
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void OnLook(InputAction.CallbackContext lookContext)
    {
        // Normalizing keeps only the direction, so small and large mouse movements turn the camera
        // equally per callback. For example, pure right input with LookSpeed 1, sensitivity 1 and
        // deltaTime 0.02 adds 0.02 to the X axis.
        var lookInput = lookContext.ReadValue<Vector2>().normalized;
        
        lookInput.y = invertY ? -lookInput.y : lookInput.y;
        
        freeLook.m_XAxis.Value += lookInput.x * LookSpeed * horizontalSensitivity * Time.deltaTime;
        freeLook.m_YAxis.Value += lookInput.y * LookSpeed * verticalSensititivy * Time.deltaTime;
    }
}
