using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;

    // Update is called once per frame
    void Update()
    {
        // Going through Vector2 drops z, so assigning back sets the camera z to 0.
        Vector2 aux = transform.position;
        aux.x = target.transform.position.x;
        aux.y = target.transform.position.y;

        transform.position = aux;
    }
}
