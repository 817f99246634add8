/*
 * Moves this object left by speed every frame, not scaled by frame time, and jumps it back to x
 * 10.17 once it passes x -43.43757.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    public float speed;

    void Update()
    {
        if (transform.position.x < -43.43757f)
        {
            Vector2 position = transform.position;
            position.x = 10.17f;

            transform.position = position;
        }
        else
        {
            transform.position = new Vector2(transform.position.x - speed, transform.position.y);
        }
    }
}
