/*
 * Runs an arrow-key memory round: setting startSequence makes Update disable the player's
 * PlayerController and spawn currentLevel random items, whose names are queued. Once they vanish,
 * input opens and each arrow press is scored against the oldest queued name; when the queue
 * empties, Update scores the round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SequenceManager : MonoBehaviour
{
    public int acertos;
    public int erros;

    public Text acertosText;
    public Text errosText;

    public GameObject panel;

    public GameObject parent;
    public GameObject[] sequenceItem;
    public GameObject[] sequenceMessages;
    public GameObject waitingInput;
    public int currentLevel = 1;
    public GameObject player;

    Rigidbody2D playerRigidbody;
    Animator playerAnim;

    Vector2 currentVelocity;

    private string myText = string.Empty;

    /// <summary>
    /// Queued item names, oldest first; a press scores only if its string, such as ArrowUp, equals
    /// the item's name.
    /// </summary>
    private List<string> currentSequence = new List<string>();

    public bool lastSequence;
    public bool startSequence;
    public bool startedInput;

    private void Start()
    {
        playerAnim = player.GetComponent<Animator>();
        playerRigidbody = player.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        acertosText.text = "Acertos: " + acertos;
        errosText.text = "Erros: " + erros;

        if(currentSequence.Count > 0 && !startSequence)
        {
            if(startedInput)
            {
                if(Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    myText = "ArrowUp";
                    VerifySequence();
                }
                else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    myText = "ArrowLeft";
                    VerifySequence();
                }
                else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    myText = "ArrowRight";
                    VerifySequence();
                }
                else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                {
                    myText = "ArrowBottom";
                    VerifySequence();
                }
            }
            

            // When every item has been answered, more hits than misses advances a level with a
            // one-longer sequence; the failure panel needs over 3 misses, otherwise the level is
            // shown again.
            if(startedInput == true && currentSequence.Count == 0)
            {
                // Reached only in the frame whose press removed the last item, since the enclosing
                // check needed a non-empty queue.
                startedInput = false;
                if(acertos > erros)
                {
                    acertos = 0;
                    erros = 0;
                    startSequence = true;
                    currentLevel += 1;
                }
                else if (erros > 3)
                {
                    panel.SetActive(true);
                }
                else
                {
                    // Counts are not reset on a repeat, so they build up: at level 1 a miss then a
                    // hit leaves 1 to 1 and the level repeats again.
                    startSequence = true;
                }
            }
            
        }

        if(startSequence)
        {
            // GroundCollider enables the controller again when its trigger enters Water.
            player.GetComponent<PlayerController>().enabled = false;
            startSequence = false;
            ShowSequence();
        }
    }

    IEnumerator WaitSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        startedInput = true;
        StopCoroutine(WaitSeconds(0f));
    }

    public void ShowSequence()
    {
        // Level n spawns n random items, repeats allowed, each destroyed after 1.2 × n seconds,
        // e.g. 3.6 s at level 3; each WaitSeconds uses that same delay, so input opens as they
        // vanish.
        for (int i = 0; i < currentLevel; i++)
        {
            GameObject myItem = Instantiate(sequenceItem[Random.Range(0, sequenceItem.Length)]);
            // TrimEnd strips any trailing run of the characters in (Clone), so ArrowUp(Clone)
            // becomes ArrowUp.
            myItem.name = myItem.name.TrimEnd("(Clone)".ToCharArray());
            currentSequence.Add(myItem.name);
            myItem.transform.SetParent(parent.transform);
            Destroy(myItem, 1.2f * currentLevel);
            StartCoroutine(WaitSeconds(1.2f * currentLevel));
        }
    }

    /// <summary>
    /// Each press consumes the oldest item whether right or wrong; Update calls this only while the
    /// queue is non-empty.
    /// </summary>
    public void VerifySequence()
    {
        if (myText == currentSequence[0])
        {
            acertos += 1;
            currentSequence.RemoveAt(0);
        }
        else
        {
            erros += 1;
            currentSequence.RemoveAt(0);
        }
    }
}
