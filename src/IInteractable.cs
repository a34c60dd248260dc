using UnityEngine;

/*
 * Something the player can look at and interact with. FPInteractionsModule shows
 * "Press E to <verb> <name>" from GetVerb and GetName, and calls Interact with the player.
 */
public interface IInteractable
{
    string GetName();
    string GetVerb();
    void Interact(GameObject source);
}
