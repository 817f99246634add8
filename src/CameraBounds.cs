/*
 * Keeps the linked orthographic camera's view inside this object's BoxCollider2D by clamping the
 * camera position each frame, after every Update has moved it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CameraBounds : MonoBehaviour
{
    public Camera linkedCamera;
    public BoxCollider2D boxCollider;

    private void OnEnable()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    private void LateUpdate()
    {
        // Half-extents of the view: orthographicSize is half the height, scaled by aspect for
        // width, e.g. size 5 at 1920x1080 gives about 8.89.
        float camWidth = linkedCamera.orthographicSize * Screen.width / Screen.height;
        float camHeight = linkedCamera.orthographicSize;

        Vector3 cameraPosition = linkedCamera.transform.position;

        var bounds = boxCollider.bounds;

        linkedCamera.transform.position = new Vector3(Mathf.Clamp(cameraPosition.x, (bounds.min.x + camWidth), (bounds.max.x - camWidth)), Mathf.Clamp(cameraPosition.y, (bounds.min.y + camHeight), (bounds.max.y - camHeight)), cameraPosition.z);
    }
}
