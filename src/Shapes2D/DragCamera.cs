using UnityEngine;

namespace Shapes2D {
    /// <summary>
    /// Lets the mouse pan the main camera and toggle its zoom. A second left click within 0.3
    /// seconds switches the orthographic size between 1 and 7.35. Holding the button drags the view
    /// so the scene follows the cursor.
    /// </summary>
    public class DragCamera : MonoBehaviour
    {
        private Vector3 anchor, origin;
        private bool dragging, zoomed;
        private float lastClick;

        void LateUpdate()
        {
            if (Input.GetMouseButtonDown(0))
            {
                float now = Time.time;
                if (now - lastClick < 0.3f)
                { 
                    zoomed = !zoomed;
                    if(zoomed) Camera.main.orthographicSize = 1f;
                    else Camera.main.orthographicSize = 7.35f;
                }
                lastClick = now;
                
                dragging = true;
                anchor = Input.mousePosition;
                origin = Camera.main.transform.position;
            }

            if (Input.GetMouseButtonUp(0))
            {
                dragging = false;
            }

            if (dragging)
            {
                // The cursor's offset since the press is shifted to the screen centre, with z set
                // to minus the camera z. Converting it and removing the camera's x and y gives the
                // drag in world units. Example: 100 pixels at size 7.35 on a 1080-pixel-high
                // screen is about 1.36 units.
                Vector3 posX = Camera.main.ScreenToWorldPoint(Input.mousePosition - anchor - new Vector3(-Screen.width / 2, -Screen.height / 2, Camera.main.transform.position.z))
                    - new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0); 
                Camera.main.transform.position = origin - posX;
            }
        }
    }
}
