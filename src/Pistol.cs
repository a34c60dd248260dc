using UnityEngine;

/// <summary>
/// Represents a pistol
/// </summary>
public class Pistol : MonoBehaviour, IFireable
{
    /// <summary>
    /// Rounds per minute, just firing rate...
    /// </summary>
    [Header("Weapon Stats")]
    public float roundsPerMinute = 180f;
    /// <summary>
    /// The maximum distance fired bullets can travel
    /// </summary>
    public float maxRange = 75f;
    /// <summary>
    /// Damage dealt by each bullet
    /// </summary>
    public float baseDamage = 100f;
    /// <summary>
    /// The magnitude of forward movement per unit of time of bullets
    /// </summary>
    public float bulletSpeed = 500f;
    /// <summary>
    /// The amount of targets that can be pierced by each bullet while traveling
    /// </summary>
    public int bulletPenetration = 1;
    /// <summary>
    /// The maximum number of bullets the pistol can fit per magazine
    /// </summary>
    public int maxRounds = 7;
    /// <summary>
    /// The time in seconds that it takes to reload
    /// </summary>
    public float reloadTime = 3f;
    /// <summary>
    /// Time in seconds that it takes to aim
    /// </summary>
    public float aimTime = 0.1f;
    /// <summary>
    /// The accuracy reduction that occurs when the weapon is not aimed
    /// </summary>
    public float unaimedAccuracyMultiplier;
    /// <summary>
    /// The accuracy reduction when weapon is aimed
    /// </summary>
    public float aimedAccuracyMultiplier;
    /// <summary>
    /// Name of the weapon in-game
    /// </summary>
    private string weaponName = "Pistol";

    /// <summary>
    /// Drives the pistol's fire, reload and aim animations
    /// </summary>
    private Animator animator;

    /// <summary>
    /// Allows for sound to be played on firing
    /// </summary>
    private AudioSource shotSound;
    /// <summary>
    /// Represents the game object for the pistol before it is picked up
    /// </summary>
    public GameObject itemVersionPrefab;
    
    public GameObject muzzleEffectPrefab;
    public GameObject impactEffectPrefab;

    public GameObject pistolBulletPrefab;
    /// <summary>
    /// Set to all objects that the pistol can hit
    /// </summary>
    private LayerMask shootableLayers;
    /// <summary>
    /// Reference for spawning bullets
    /// </summary>
    private Transform muzzleTransform;
    /// <summary>
    /// Represents collisions with a hitscan weapon
    /// </summary>
    private RaycastHit[] rayHits;
    /// <summary>
    /// Indicates that the pistol is ready to fire
    /// </summary>
    private bool canFire;
    private bool aiming;
    private GameObject lastBullet;
    /// <summary>
    /// Current rounds remaining in the magazine
    /// </summary>
    private int rounds;
    /// <summary>
    /// the factor that gets multiplied by the base accuracy
    /// </summary>
    private float accuracyMultiplier;
    /// <summary>
    /// The factor that modifies the pistol's bullet aim
    /// </summary>
    private Vector3 spread;

    // Start is called before the first frame update
    void Start()
    {
        canFire = true;
        rounds = maxRounds;
        muzzleTransform = transform.Find("MuzzlePosition");
        shotSound = gameObject.GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        animator.SetFloat("FireSpeedMultiplier", roundsPerMinute / 60f);
        animator.SetFloat("ReloadSpeedMultiplier", 1f/reloadTime);
        animator.SetFloat("AimSpeedMultiplier", 1f / aimTime);
        accuracyMultiplier = unaimedAccuracyMultiplier;
    }

    public string GetName()
    {
        return weaponName;
    }

    /// <summary>
    /// Method that implements firing when the player triggers it
    /// Behavior:
    /// - Changes the firing state of the pistol
    /// - Starts the firing animation
    /// </summary>
    public void OnTriggerDown() {
        if (canFire)
        {
            canFire = false;
            animator.SetTrigger("Fire");
        }
    }
    
    /// <summary>
    /// Called when the player releases the trigger
    /// Behavior:
    /// - No implementation needed for the pistol
    /// </summary> 
    public void OnTriggerUp()
    {
        
    }
    
    /// <summary>
    /// Called when player drops the pistol
    /// Behavior:
    /// - Instantiates a pistol object where the player is holding it
    /// - Destroys the pistol prefab in the player's hand
    /// </summary>
    public void OnDrop()
    {
        Instantiate(itemVersionPrefab, muzzleTransform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public void OnEquip()
    {
    }
    
    public void OnAim() {
        aiming = true;
        accuracyMultiplier = aimedAccuracyMultiplier;
        animator.SetBool("Aiming", aiming);
    }

    public void OnStopAim() {
        accuracyMultiplier = unaimedAccuracyMultiplier;
        aiming = false;
        animator.SetBool("Aiming", aiming);
    }

    public void OnReload() {
        canFire = false;
        animator.SetTrigger("Reload");
    }

    /// <summary>
    /// Called at the peak of the firing animation
    /// </summary>
    public void OnFire()
    {
        rounds--;
        shotSound.Play();
        spread = Random.insideUnitCircle * accuracyMultiplier;
        spread += muzzleTransform.rotation.eulerAngles;
        lastBullet = Instantiate(pistolBulletPrefab, muzzleTransform.position, Quaternion.Euler(spread));
        lastBullet.GetComponent<Bullet>().Fire(maxRange, bulletSpeed, bulletPenetration, baseDamage);

        if (rounds <= 0)
        {
            OnReload();
        }
    }

    private void muzzleFlash()
    {
        Instantiate(muzzleEffectPrefab, muzzleTransform);
    }

    /// <summary>
    /// Called at the end of reload animation
    /// </summary>
    private void DoneReload()
    {
        rounds = maxRounds;
        animator.ResetTrigger("Reload");
        canFire = true;
    }

    private void DoneFire()
    {
        animator.ResetTrigger("Fire");
        if(rounds > 0)
        {
            canFire = true;
        }
    }

    public Vector2 GetReticleSize()
    {
        return new Vector2(unaimedAccuracyMultiplier * 10f, unaimedAccuracyMultiplier * 10f);
    }
}
