using UnityEngine;

/// <summary>
/// Spins its object in local space about any mix of X, Y and Z at rotationSpeed degrees per second.
/// </summary>
public class Rotator : MonoBehaviour
{
    public float rotationSpeed;
    public bool rotateX;

    public bool rotateY;
    public bool rotateZ;

    // Update is called once per frame
    void Update()
    {
        if(rotateX)
        transform.Rotate(Vector3.right * Time.deltaTime * rotationSpeed);
        if(rotateY)
        transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
        if(rotateZ)
        transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
    }
}
