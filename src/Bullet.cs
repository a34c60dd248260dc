using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a hitscan bullet
/// </summary>
/// <remarks>
/// uses raycasts between its positions in consecutive frames to detect hits,
/// using multi hit collisions
/// </remarks>
public class Bullet : MonoBehaviour
{
    /// <summary>
    /// Represents a particle effect that spawns at the bullet's contact point with a wall
    /// </summary>
    public GameObject impactParticleEffect;
    private LayerMask shootableLayers;
    /// <summary>
    /// The list of collisions that occurred in between the last frame and this frame
    /// </summary>
    private RaycastHit[] rayHits;
    private List<GameObject> hitObjects;
    /// <summary>
    /// The maximum distance the bullet can travel
    /// </summary>
    private float maxRange;
    /// <summary>
    /// The distance the bullet travels per second
    /// </summary>
    private float bulletSpeed;
    /// <summary>
    /// The amount of objects the bullet can hit before stopping, used to implement behaviors
    /// such as piercing shots and shotgunning
    /// </summary>
    private int penetration;
    /// <summary>
    /// Represents the distance the bullet has traveled from its origin point
    /// </summary>
    private float distanceTraveled;
    /// <summary>
    /// The damage the bullet will inflict on an IDamageable
    /// </summary>
    private float damage;
    /// <summary>
    /// Represents whether or not the bullet has been fired
    /// </summary>
    private bool fired;
    /// <summary>
    /// The distance between the bullet's last position and its next position
    /// </summary>
    private float nextDistance;

    private Vector3 startingPosition;
    private Vector3 endingPosition;


    /// <summary>
    /// Sets the bullet's stats and starting position
    /// </summary>
    /// <param name="maxR">
    /// The maximum distance the bullet can travel
    /// </param>
    /// <param name="bulletSp">
    /// The distance the bullet travels per second
    /// </param>
    /// <param name="pen">
    /// The amount of objects the bullet can hit
    /// </param>
    /// <param name="dam">
    /// The damage inflicted on an IDamageable
    /// </param>
    public void Fire(float maxR, float bulletSp, int pen, float dam)
    {
        maxRange = maxR;
        bulletSpeed = bulletSp;
        penetration = pen;
        distanceTraveled = 0f;
        damage = dam;
        startingPosition = gameObject.transform.position;
        shootableLayers = LayerMask.GetMask("Default", "Sensor");
    }

    // Update is called once per frame
    
    Ray ray;
    public void Update()
    {
        nextDistance = Time.deltaTime * bulletSpeed;
        ray = new Ray(transform.position, transform.forward * nextDistance);
        rayHits = Physics.RaycastAll(ray.origin, ray.direction, nextDistance, shootableLayers);
        System.Array.Sort(rayHits, (a, b) => a.distance.CompareTo(b.distance));
        if (rayHits.Length != 0)
        {
            foreach(RaycastHit hit in rayHits)
            {
                GameObject hitGameObject = hit.transform.gameObject;
                Debug.Log(hitGameObject.name);
                if (hit.transform.gameObject.CompareTag("Sensor") && penetration > 0)
                {
                    hit.transform.gameObject.GetComponent<IShootable>().OnShoot(hit.point);
                }
                if (hitGameObject.CompareTag("Shootable") && penetration > 0)
                {
                    Instantiate(impactParticleEffect, hit.point, Quaternion.identity);
                    hitGameObject.GetComponent<IShootable>().OnShoot(hit.point);
                    if(hitGameObject.GetComponent<IDamageable>() != null)
                    {
                        hitGameObject.GetComponent<IDamageable>().onDamage(damage);
                    }
                    penetration--;
                }
                if (hitGameObject.CompareTag("Untagged") && penetration > 0)
                {
                    Instantiate(impactParticleEffect, hit.point, Quaternion.identity);
                    penetration = 0;
                }
                if (penetration == 0)
                {
                    endingPosition = hit.point;
                }
            }
            
        }

        transform.position = transform.position + ray.direction * nextDistance;
        distanceTraveled += nextDistance;
                
        if (distanceTraveled >= maxRange || penetration <= 0)
        {
            Debug.DrawLine(startingPosition, endingPosition, Color.red, 1);
            Destroy(gameObject);
        }
    }
}
