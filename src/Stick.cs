using UnityEngine;

/// <summary>
/// On its first collision with anything not tagged Projectile, makes targetRigidbody kinematic so
/// physics no longer moves it, and logs the collider's name.
/// </summary>
public class Stick : MonoBehaviour
{
    public Rigidbody targetRigidbody;
    private bool stuck;

    void OnCollisionEnter(Collision collision)
    {
        if(!stuck && !collision.gameObject.CompareTag("Projectile"))
        {
        targetRigidbody.isKinematic = true;
        stuck = true;
        Debug.Log(collision.gameObject.name);
        }
    }

}
