using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the player's weapon inventory
/// </summary>
[RequireComponent(typeof(FPPlayerController))]
public class FPShooterModule : MonoBehaviour
{
    /// <summary>
    /// The item the player is holding
    /// </summary>
    public GameObject equipped;
    
    
    /// <summary>
    /// Represents the shoot and reload actions on equipped object
    /// </summary>
    public IFireable equippedControls;
    
    /// <summary>
    /// List of the player's weapon inventory
    /// </summary>
    public List<GameObject> inventory;
    
    /// <summary>
    /// The maximum number of weapons the player can carry
    /// </summary>
    public int maxInventorySize = 2;

    public GameObject reticlePrefab;
    private GameObject reticle;
    private FPPlayerController fpPlayerController;

    // Start is called before the first frame update
    void Start()
    {
        fpPlayerController = gameObject.GetComponent<FPPlayerController>();
        fpPlayerController.inputControls.Player.Shoot.performed += triggerDownContext => TriggerDown();
        fpPlayerController.inputControls.Player.Shoot.canceled += triggerUpContext => TriggerUp();
        fpPlayerController.inputControls.Player.Drop.performed += dropContext => Drop();
        fpPlayerController.inputControls.Player.Reload.performed += reloadContext => Reload();
        fpPlayerController.inputControls.Player.Aim.performed += aimContext => Aim();
        fpPlayerController.inputControls.Player.Aim.canceled += stopAimContext => StopAim();
        inventory = new List<GameObject>();
        reticle = Instantiate(reticlePrefab, fpPlayerController.uiCanvas.transform);
        if (equipped != null) {
            Equip(equipped);
        }
    }
    
    private void OnDestroy()
    {
        Destroy(equipped);
        Destroy(reticle);
        equippedControls = null;
    }

    /// <summary>
    /// Holds a copy of toEquip, or toEquip itself when it is already in the inventory; the weapon held before is put away
    /// </summary>
    public void Equip(GameObject toEquip) {
        bool carried = inventory.Contains(toEquip);
        if (inventory.Contains(equipped)) {
            equipped.SetActive(false);
        }
        if (inventory.Count >= maxInventorySize && !carried) {
            Drop();
        }
        equipped = carried ? toEquip : Instantiate(toEquip, fpPlayerController.playerCamera.transform);
        equipped.SetActive(true);
        equippedControls = equipped.GetComponent<IFireable>();
        equippedControls.OnEquip();
        if (!carried) {
            inventory.Add(equipped);
        }
        reticle.GetComponent<RectTransform>().sizeDelta = equippedControls.GetReticleSize();
    }

    public void NextWeapon() {
        if (inventory.IndexOf(equipped) < inventory.Count - 1) {
            Equip(inventory[inventory.IndexOf(equipped) + 1]);
        } else {
            Equip(inventory[0]);
        }
    }

    public void PreviousWeapon() {
        if (inventory.IndexOf(equipped) > 0) {
            Equip(inventory[inventory.IndexOf(equipped) - 1]);
        } else {
            Equip(inventory[inventory.Count - 1]);
        }
    }

    void TriggerDown() {
        if (equipped != null) {
            equippedControls.OnTriggerDown();
        }
    }

    void TriggerUp() {
        if (equipped != null) {
            equippedControls.OnTriggerUp();
        }
    }

    void Drop() {
        if (equipped != null) {
            inventory.Remove(equipped);
            equippedControls.OnDrop();
            equipped = null;
            equippedControls = null;
            reticle.GetComponent<RectTransform>().sizeDelta = new Vector2(20f, 20f);
        }
    }
    void Aim() {
        reticle.SetActive(false);
        if (equipped != null) {
            equippedControls.OnAim();
        }
    }
    void StopAim() {
        reticle.SetActive(true);
        if (equipped != null) {
            equippedControls.OnStopAim();
        }
    }
    
    void Reload() {
        if (equipped != null) {
            equippedControls.OnReload();
        }
    }
}
