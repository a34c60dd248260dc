using UnityEngine;

/*
 * Something that can be sent back to a respawn point: Checkpoint moves the point with SetRespawn,
 * and RespawnArea sends it back with OnRespawn.
 */
public interface IRespawnable
{
    void OnRespawn();
    Transform GetRespawn();
    void SetRespawn(Transform t);
}
