/*
 * Marks a Player-tagged object as swimming while it is inside this trigger, and spawns a
 * one-second splash where anything enters, player or not.
 */
using UnityEngine;

public class WaterCollider : MonoBehaviour
{
    public GameObject splash;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            // A Player-tagged object must carry a PlayerController, since its flag is set with no
            // null check.
            other.GetComponent<PlayerController>().isSwimming = true;
            GameObject mySplash = Instantiate(splash, new Vector2(other.transform.position.x, other.transform.position.y), Quaternion.identity);
            Destroy(mySplash, 1);
        }
        else
        {
            GameObject mySplash = Instantiate(splash, new Vector2(other.transform.position.x, other.transform.position.y), Quaternion.identity);
            Destroy(mySplash, 1);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            other.GetComponent<PlayerController>().isSwimming = false;
        }
    }

}
