using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject target;

    // Update is called once per frame
    void Update()
    {
        Vector3 aux = transform.position;
        aux.x = target.transform.position.x;
        aux.y = target.transform.position.y;

        transform.position = aux;
    }
}
