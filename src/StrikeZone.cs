/*
 * Marks one hit area of its parent's Target. Start registers it with that Target, and OnShoot
 * raises isHit, which Target's Update counts and then clears.
 */
using UnityEngine;

public class StrikeZone : MonoBehaviour, IShootable
{
    public bool isHit;
    public int zoneNumber;
    // Start is called before the first frame update
    void Start()
    {
        isHit = false;
        transform.parent.GetComponent<Target>().RegisterZone(this);
    }

    public void OnShoot(Vector3 pointOfImpact)
    {
        isHit = true;
    }
}
