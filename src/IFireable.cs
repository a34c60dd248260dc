using UnityEngine;

/*
 * A weapon the player holds. FPShooterModule passes the player's shoot, aim, reload and drop input
 * on to it and sizes the reticle from GetReticleSize.
 */
public interface IFireable
{
    string GetName();
    Vector2 GetReticleSize();
    void OnEquip();
    void OnDrop();
    void OnTriggerDown();
    void OnTriggerUp();
    void OnFire();
    void OnAim();
    void OnStopAim();
    void OnReload();
}
