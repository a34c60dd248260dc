/*
 * Each frame after updates, moves every object reported by the sensor by the same amount this
 * object moved, through CharacterController.Move when present, otherwise by shifting its
 * transform.
 */
using UnityEngine;

public class PlatformStick : MonoBehaviour
{
	public TriggerSensor sensor;

    private Vector3 positionOffset;
    private Vector3 lastPosition;
    private CharacterController cController;
    void Start()
    {
        lastPosition = transform.position;
    }

    void LateUpdate()
    {
        // Per-frame displacement, e.g. from (0,1,0) to (0,1.2,0) gives (0,0.2,0).
        positionOffset = transform.position - lastPosition;
        if(sensor != null && sensor.triggered)
        {
            foreach (var other in sensor.otherGameObjects)
            {

                if (other.TryGetComponent(out CharacterController characterController))
                {
                    characterController.Move(positionOffset);
                    Debug.Log("meep");
                }
                else
                {
                    other.transform.position += positionOffset;
                }
            }
        }
        // Runs even with no contacts, so the next offset covers only one frame.
        lastPosition = transform.position;
    }
}
