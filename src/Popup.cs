/*
 * Holds two components. PlayerRespawn records its object's starting position and rotation in a
 * separate object, returns there on OnRespawn, and lets SetRespawn move that stored point.
 * PopupMessage writes into the Text components of its Heading and Message children and destroys
 * its own object on OnConfirm.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRespawn : MonoBehaviour, IRespawnable
{
    public GameObject respawnPoint;
    // Start is called before the first frame update
    void Start()
    {
        respawnPoint = Instantiate(new GameObject(), transform.position, transform.rotation);
    }

    public void OnRespawn()
    {
        
        transform.SetPositionAndRotation(respawnPoint.transform.position, respawnPoint.transform.rotation);
    }

    public Transform GetRespawn()
    {
        return respawnPoint.transform;
    }

    public void SetRespawn(Transform t)
    {
        // Copies position and rotation rather than keeping t, so later moves of t leave the
        // respawn point where it was set.
        respawnPoint.transform.SetPositionAndRotation(t.position, t.rotation);
    }
}
public class PopupMessage : MonoBehaviour
{
    Text heading;
    Text message;

    public void Set(string headingText, string messageText)
    {
        transform.Find("Heading").gameObject.GetComponent<Text>().text = headingText;
        transform.Find("Message").gameObject.GetComponent<Text>().text = messageText;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnConfirm()
    {
        Destroy(gameObject);
    }
}
