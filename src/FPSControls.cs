/*
 * The player's input actions, as the Input System generates them from an actions asset. The host
 * raises each action; FPPlayerController and its modules subscribe to them.
 */
using UnityEngine.InputSystem;

public class FPSControls
{
    public PlayerActions Player { get; } = new PlayerActions();

    public class PlayerActions
    {
        public InputAction Movement { get; } = new InputAction("Movement");
        public InputAction Look { get; } = new InputAction("Look");
        public InputAction Jump { get; } = new InputAction("Jump");
        public InputAction Sprint { get; } = new InputAction("Sprint");
        public InputAction Pause { get; } = new InputAction("Pause");
        public InputAction Interact { get; } = new InputAction("Interact");
        public InputAction Shoot { get; } = new InputAction("Shoot");
        public InputAction Aim { get; } = new InputAction("Aim");
        public InputAction Reload { get; } = new InputAction("Reload");
        public InputAction Drop { get; } = new InputAction("Drop");

        public InputAction[] All => new[] { Movement, Look, Jump, Sprint, Pause, Interact, Shoot, Aim, Reload, Drop };
    }

    public void Enable()
    {
        foreach (var action in Player.All) action.Enable();
    }

    public void Disable()
    {
        foreach (var action in Player.All) action.Disable();
    }
}
