/*
 * Makes a physics object shootable. Start tags it Shootable, and each hit pushes its Rigidbody
 * with an explosion force at the impact point, using the force and radius of an Explosion built in
 * Start.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class Vase : MonoBehaviour, IShootable
{
    private Rigidbody rigidbody;
    private Explosion explosion;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.tag = "Shootable";
        rigidbody = gameObject.GetComponent<Rigidbody>();
        explosion = new Explosion(1000, 0);
    }

    public void OnShoot(Vector3 pointOfImpact)
    {
        rigidbody.AddExplosionForce(explosion.force, pointOfImpact, explosion.radius);
    }

}
