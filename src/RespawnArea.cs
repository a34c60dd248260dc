using UnityEngine;

/// <summary>
/// A trigger volume that logs the name of anything entering it and calls OnRespawn on the entrant
/// if it has an IRespawnable component.
/// </summary>
public class RespawnArea : MonoBehaviour
{
    IRespawnable respawnable;
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        respawnable = other.gameObject.GetComponent<IRespawnable>();
        if(respawnable != null)
        {
            respawnable.OnRespawn();
        }
    }
}
