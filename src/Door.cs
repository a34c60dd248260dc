/*
 * Drives the Animator's Open and Close triggers. Each call sets one trigger and resets the other,
 * so a pending opposite request can't fire after the requested one.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class Door : MonoBehaviour
{
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    public void Open()
    {
        animator.SetTrigger("Open");
        animator.ResetTrigger("Close");
    }

    public void Close()
    {
        animator.SetTrigger("Close");
        animator.ResetTrigger("Open");
    }
}
