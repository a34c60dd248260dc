/*
 * A MonoBehaviour with empty Start and Update; attaching it adds no behaviour.
 */
using UnityEngine;

public class IEquippable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
