/*
 * Each frame copies the target's x and y onto this object's position, keeping its own z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;

    // Update is called once per frame
    void Update()
    {
        Vector3 position = transform.position;
        position.x = target.transform.position.x;
        position.y = target.transform.position.y;

        transform.position = position;
    }
}
