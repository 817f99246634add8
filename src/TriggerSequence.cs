/*
 * When a Player-tagged object enters, asks the SequenceManager to start a sequence and destroys
 * itself, so it fires once.
 */
using UnityEngine;

public class TriggerSequence : MonoBehaviour
{
    public SequenceManager sequenceManager;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            sequenceManager.startSequence = true;
            Destroy(gameObject);
        }
    }
}
