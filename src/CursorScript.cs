using UnityEngine;

public class CursorScript : MonoBehaviour
{
    Camera cam;
    private void Start()
    {
        cam = Camera.main; //This is an expensive operation, so You may not want to do it every frame
    }

    void Update()
    {
        // This is set every frame so the hardware cursor stays hidden and confined.
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // A z of -1 draws the cursor in front of the scene.
        transform.position = new Vector3(mousePos.x, mousePos.y, -1);
    }
}
