using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public float speed;

    void Update()
    {
        // Past the left threshold the background jumps back to x = 10.17, looping the scroll;
        // speed is per frame, not scaled by time.
        if (transform.position.x < -43.43757f)
        {
            Vector2 vec2 = transform.position;
            vec2.x = 10.17f;

            transform.position = vec2;
        }
        else
        {
            transform.position = new Vector2(transform.position.x - speed, transform.position.y);
        }
    }
}
