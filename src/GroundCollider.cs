using UnityEngine;

public class GroundCollider : MonoBehaviour
{
    public GameObject player;

    private int grounds;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Grounding is driven only by entering and leaving "Ground" triggers, counted so that
        // overlapping ground pieces keep it until the last exit.
        if(other.gameObject.tag == "Ground")
        {
            grounds++;
            player.GetComponent<PlayerController>().isGrounding = true;
        }
        else if (other.gameObject.tag == "Water")
        {
            // Landing in water re-enables the controller, which SequenceManager disables while a
            // sequence plays.
            player.GetComponent<PlayerController>().enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            player.GetComponent<PlayerController>().isGrounding = --grounds > 0;
        }
    }
}
