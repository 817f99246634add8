/*
 * Moves a 2D physics character from keyboard input and drives its Animator through the integer
 * AnimState. Update handles the one-frame jump press and the falling pose, while FixedUpdate sets
 * horizontal velocity every physics step. isGrounding and isSwimming are set by other components'
 * triggers and only read here.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed;
    public bool isGrounding;
    public bool isSwimming;

    private Transform myTransform;
    private CapsuleCollider2D myCollider;
    private Rigidbody2D myRigidbody;
    private Animator myAnimator;

    public GameObject groundCheck;

	// Use this for initialization
	void Start ()
    {
        myTransform = GetComponent<Transform>();
        myCollider = GetComponent<CapsuleCollider2D>();
        myRigidbody = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
	}

    // Update is called once per frame
    private void Update()
    {
        // Falling faster than 3 units per second downward selects AnimState 3.
        if(myRigidbody.velocity.y < -3)
        {
            myAnimator.SetInteger("AnimState", 3);
        }
        // GetKeyDown is true only in the frame the key goes down, so the jump check lives in
        // Update; a jump also needs isGrounding.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (isGrounding)
            {
                myRigidbody.AddForce(new Vector2(0, 10));
            }
        }
    }

    private void FixedUpdate()
    {
        // Left wins when both directions are held; only x velocity is replaced, so gravity and
        // jumps keep their y.
        if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
        {
            myRigidbody.velocity = new Vector2(-speed, myRigidbody.velocity.y);
            myTransform.localScale = new Vector2(-1, 1);
            if (isSwimming)
            {
                myAnimator.SetInteger("AnimState", 2);
            }
            else
            {
                myAnimator.SetInteger("AnimState", 1);
            }
        }
        else if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
        {
            myRigidbody.velocity = new Vector2(speed, myRigidbody.velocity.y);
            myTransform.localScale = new Vector2(1, 1);
            if (isSwimming)
            {
                myAnimator.SetInteger("AnimState", 2);
            }
            else
            {
                myAnimator.SetInteger("AnimState", 1);
            }
        }
        else
        {
            // With no direction key, horizontal motion stops at once; in water AnimState stays 2
            // even when idle.
            myRigidbody.velocity = new Vector2(0, myRigidbody.velocity.y);
            if (isSwimming)
            {
                myAnimator.SetInteger("AnimState", 2);
            }
            else
            {
                myAnimator.SetInteger("AnimState", 0);
            }
        }
    }


}
