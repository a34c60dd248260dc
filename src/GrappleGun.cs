/*
 * Fires a physics dart from the muzzle and draws a line between dart and muzzle. A collision
 * freezes the dart and marks the gun stuck. From then on, Update pulls the wielder's
 * FPPlayerController toward the dart, by pullSpeed, whenever the rope is longer than ropeLength.
 * Releasing the trigger destroys the dart and clears both flags.
 */
using UnityEngine;

public class GrappleDart : MonoBehaviour
{
    public Transform ropeAnchorPoint;

    private GrappleGun gun;

    void Start()
    {
        ropeAnchorPoint = transform.Find("Rope Anchor");
    }

    public void Fire(float launchForce, GrappleGun g)
    {
        gun = g;
        // OnFire spawns the dart turned -90 degrees about X, which lines the dart's -up axis up
        // with the muzzle's forward, so the impulse leaves along the barrel.
        GetComponent<Rigidbody>().AddForce(-transform.up * launchForce, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Freezing all constraints pins the dart where it hit. gun is set only in Fire, so the
        // dart must be launched through Fire before this runs.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        gun.OnStick();
    }
}
public class GrappleGun : MonoBehaviour, IFireable
{
    public GameObject dartPrefab;
    public float launchForce;
    public float ropeLength;
    public float pullSpeed;
    public float minimumRopeDistance;
    private Vector3 gunPositionOffset;
    private Vector3 ropePullDirection;
    private float ropeDistance;

    private FPPlayerController playerController;

    private bool fired;
    private bool stuck;

    private LineRenderer lineRenderer;
    private Transform muzzlePoint;
    private GrappleDart dart;
    private Transform wielderTransform;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        // The FPPlayerController must be on the gun's grandparent.
        wielderTransform = transform.parent.parent.transform;
        muzzlePoint = transform.Find("Muzzle Point");
        playerController = wielderTransform.gameObject.GetComponent<FPPlayerController>();
        gunPositionOffset = muzzlePoint.position - wielderTransform.position;
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so both rope ends use this frame's positions.
        if(fired)
        {
            lineRenderer.SetPosition(0, dart.ropeAnchorPoint.position);
            lineRenderer.SetPosition(1, muzzlePoint.position);
        }
    }

    public string GetName()
    {
        return "Grapple Gun";
    }
    public Vector2 GetReticleSize()
    {
        return new Vector2(100, 100);
    }

    void Update()
    {
        if(stuck)
        {
            ropeDistance = Vector3.Distance(dart.ropeAnchorPoint.position, muzzlePoint.position);
            ropePullDirection =  (dart.ropeAnchorPoint.position - muzzlePoint.position).normalized;
            if(ropeDistance > ropeLength)
            {
                // The pull scales with pullSpeed and the stretch ratio. At pullSpeed 10,
                // distance 15, ropeLength 10 and a frame time of 0.02, it adds 10 × 1.5 × 0.02 =
                // 0.3 toward the anchor.
                playerController.velocity += ropePullDirection * pullSpeed * (ropeDistance / ropeLength * Time.deltaTime);
            }
        }
    }

    public void OnAim()
    {
        
    }

    public void OnDrop()
    {
        if(dart != null)
        {
            Destroy(dart.gameObject);
        }
        Destroy(gameObject);
    }

    public void OnEquip()
    {

    }

    public void OnFire()
    {
        dart = Instantiate(dartPrefab, muzzlePoint.position, muzzlePoint.rotation * Quaternion.Euler(-90, 0, 0)).GetComponent<GrappleDart>();
        dart.Fire(launchForce, this);
        lineRenderer.enabled = true;
        lineRenderer.startWidth = 0.1f;
        fired = true;
    }

    public void OnReload()
    {

    }

    public void OnStopAim()
    {

    }

    public void OnTriggerDown()
    {
        OnFire();
    }

    public void OnTriggerUp()
    {
        // Expects a dart fired by OnTriggerDown. Clearing stuck stops the pull in Update.
        Destroy(dart.gameObject);
        lineRenderer.enabled = false;
        fired = false;
        stuck = false;

    }

    public void OnStick()
    {
        stuck = true;
    }
}
