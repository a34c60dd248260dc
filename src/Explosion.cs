using UnityEngine;

public class Explosion
{
    /// <summary>
    /// The force exerted by the explosion on a rigidbody
    /// </summary> 
    public float force;
    
    /// <summary>
    /// The radius of the explosion
    /// </summary>
    public float radius;

    /// <summary>
    /// Creates an explosion with the given force and radius
    /// </summary>
    /// <param name="f">The force of the explosion</param>
    /// <param name="r">The radius of the explosion</param>
    public Explosion(float f, float r)
    {
        force = f;
        radius = r;
    }
}
