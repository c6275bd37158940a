using UnityEngine;

public class Zoom : MonoBehaviour
{
    Camera camera;
    // Start is called before the first frame update
    void Start()
    {
        camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // One notch up divides the size by 1.05, so 10 becomes about 9.52.
        camera.orthographicSize *= Mathf.Pow(1.05f, -Input.mouseScrollDelta.y);
    }
}
