using UnityEngine;

public class PichToZoom : MonoBehaviour {

    private float perspectiveZoomSpeed = 0.1f;        // The rate of change of the field of view in perspective mode.
    private float orthoZoomSpeed = 0.1f;        // The rate of change of the orthographic size in orthographic mode.

    /// <summary>
    /// Min and max are both 15, so the orthographic size stays pinned at 15. For example, 15 plus a
    /// pinch of 20×0.1 becomes 17 for one frame, then the next frame snaps it back and returns.
    /// </summary>
    private float minOrthoSize = 15f;
    private float maxOrthoSize = 15f;
    private float speed = 0.5f;

    void Update()
    {
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // If the camera is orthographic...
            if (Camera.main.orthographic)
            {
                if(Camera.main.orthographicSize < minOrthoSize || Camera.main.orthographicSize > maxOrthoSize)
                {
                    if(Camera.main.orthographicSize < minOrthoSize)
                    {
                        Camera.main.orthographicSize = minOrthoSize; 
                    }
                    if(Camera.main.orthographicSize > maxOrthoSize)
                    {
                        Camera.main.orthographicSize = maxOrthoSize;
                    }

                    return;
                }
                
                // ... change the orthographic size based on the change in distance between the touches.
                Camera.main.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;

                // Make sure the orthographic size never drops below zero.
                Camera.main.orthographicSize = Mathf.Max(Camera.main.orthographicSize, 0.1f);
            }
            else
            {
                // Otherwise change the field of view based on the change in distance between the touches.
                Camera.main.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;

                // Keeps the field of view inside the open range 0 to 180 degrees.
                Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 0.1f, 179.9f);
            }
        }
        
        // One-finger drag pans opposite to the finger. This also runs during a pinch using the
        // first touch. Example: delta 10 px at dt 0.02 moves -0.1.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Vector2 pos = Input.GetTouch(0).deltaPosition;
                transform.Translate(-pos.x * speed * Time.deltaTime, -pos.y * speed * Time.deltaTime, 0);
            }
        }
    }
}
