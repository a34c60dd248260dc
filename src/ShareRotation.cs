using UnityEngine;

/// <summary>
/// Each frame copies the selected Euler axes of another transform's world rotation onto this
/// object's world rotation, with the unselected axes zeroed.
/// </summary>
public class ShareRotation : MonoBehaviour
{
    public Transform rotationtoShare;
    private Vector3 rotationEuler;
    public bool shareX;
    public bool shareY;
    public bool shareZ;

    void Update()
    {
        rotationEuler = rotationtoShare.eulerAngles;        
        if(!shareX)
        rotationEuler.x = 0;
        if(!shareY)
        rotationEuler.y = 0;
        if(!shareZ)
        rotationEuler.z = 0;

        transform.rotation = Quaternion.Euler(rotationEuler);


    }
}
