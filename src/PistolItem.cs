using UnityEngine;

/// <summary>
/// Tells the player they can interact with a pistol
/// </summary>
/// <remarks>
/// Represents a pistol object that a player can pick up in game 
/// </remarks>
public class PistolItem : MonoBehaviour, IInteractable
{
    
    /// <summary>
    /// Represents the pistol that is equipped when picked up
    /// </summary>
    public GameObject pistolPrefab;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    // get info about the pistol
    public string GetName()
    {
        return "Pistol";
    }

    public string GetVerb()
    {
        return "Equip";
    }

    /// <summary>
    /// Called when player interacts with pistol (E in default inputs)
    /// Behavior:
    /// - Calls player's Shooter module to equip this pistol
    /// - Destroys this game object from world
    /// </summary>
    /// <param name="source">
    /// The object that initiated the interaction
    /// -typically the player
    /// 
/// </param>
    public void Interact(GameObject source)
    {
        source.GetComponent<FPShooterModule>().Equip(pistolPrefab);
        Destroy(gameObject);
    }
}
