/*
 * Translates its object each frame by transform.up, scaled by moveSpeed and frame time, and
 * destroys the object after duration seconds.
 */
using UnityEngine;

public class Mover : MonoBehaviour
{
    public float moveSpeed;
    public float duration;

    // Start is called before the first frame update
    public void Start()
    {
        Destroy(gameObject, duration);
    }

    // Update is called once per frame
    public void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * moveSpeed);
    }
}
