using TMPro;
using UnityEngine;

/// <summary>
/// Allows player to interact with objects when player view is directly facing object
/// </summary>
[RequireComponent(typeof(FPPlayerController))]
public class FPInteractionsModule : MonoBehaviour
{

    public GameObject cursorMessagePrefab;
    
    /// <summary>
    /// The maximum range of an interactable
    /// </summary>
    /// <remarks>
    /// Raycasts for interaction are set to this distance
    /// </remarks>
    public float maxInteractableDistance = 10f;
    
    /// <summary>
    /// Represents the player's camera
    /// </summary>
    private Camera FPcamera;
    
    /// <summary>
    /// Represents the message below the player view
    /// </summary>
    private TextMeshProUGUI cursorMessage;
    
    /// <summary>
    /// Represents the player
    /// </summary>
    private FPPlayerController fpPlayerController;
    
    /// <summary>
    /// Represents a raycast
    /// </summary>
    private RaycastHit rayHit;
    
    /// <summary>
    /// Represents the collision layer for interactables
    /// </summary>
    private LayerMask interactableMask;
    
    /// <summary>
    /// Represents a game object with IInteractable script
    /// </summary>
    private IInteractable interactableScript;

    // Start is called before the first frame update
    void Start()
    {
        fpPlayerController = gameObject.GetComponent<FPPlayerController>();
        fpPlayerController.inputControls.Player.Interact.performed += interactContext => Interact();

        cursorMessage = Instantiate(cursorMessagePrefab, fpPlayerController.uiCanvas.transform).GetComponent<TextMeshProUGUI>();
        interactableMask = LayerMask.GetMask("Interactable");
        if (interactableMask == 0)
        {
            Debug.Log("Interactable layer not found");
        }
        FPcamera = fpPlayerController.playerCamera.GetComponent<Camera>();
    }
    
    /// <summary>
    /// Called every update
    /// Behavior:
    /// - Raycasts every frame to determine if view is directly facing an interactable
    /// - When view is facing an interactable, display an interact message
    /// </summary>
    void Update()
    {
        if (Physics.Raycast(FPcamera.transform.position, FPcamera.transform.forward, out rayHit, maxInteractableDistance, interactableMask)) {
                interactableScript = rayHit.transform.gameObject.GetComponent<IInteractable>();
                cursorMessage.text = "Press E to " + interactableScript.GetVerb() + " " + interactableScript.GetName();
        }
        else {
            cursorMessage.text = "";
            interactableScript = null;
        }
    }
    
    void InstantiateDependencies()
    {
    }
    
    /// <summary>
    /// Called when player triggers interaction input (E in Default Input layout)
    /// Behavior:
    /// - Calls method to interact with interactable this frame
    /// </summary>
    void Interact()
    {
        if (interactableScript != null) { 
            interactableScript.Interact(gameObject);
        }
    }
    
}
