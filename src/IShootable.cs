using UnityEngine;

/*
 * Something a bullet can hit: Bullet calls OnShoot with the point of impact.
 */
public interface IShootable
{
    void OnShoot(Vector3 pointOfImpact);
}
