using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public float horizontalSpeed = 1f;
    public float verticalSpeed = 1f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dirX = transform.right;
        Vector3 dirY = transform.up;
        // No deltaTime scaling, so with speed 1 and the axis held fully the camera moves one unit
        // every frame.
        transform.position += Input.GetAxis("Horizontal") * dirX * horizontalSpeed + Input.GetAxis("Vertical") * dirY * verticalSpeed;
    }
}
