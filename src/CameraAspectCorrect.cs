/*
 * Letterboxes or pillarboxes the attached camera once at start, so the rendered area keeps a
 * centred 9:16 width-to-height shape.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraAspectCorrect : MonoBehaviour 
{
    void Start()
    {
        float targetaspect = 9.0f / 16.0f; //base aspect ratio (relative to height)
        float windowaspect = (float)Screen.width / (float)Screen.height;
        float scaleheight = windowaspect / targetaspect;   
        Camera camera = GetComponent<Camera>();
         
        // Below 1 the window is narrower than 9:16, so the viewport keeps full width and gets
        // shorter; e.g. 9:19.5 gives 0.4615/0.5625 ≈ 0.82 height and a y margin of about 0.09.
        if (scaleheight < 1.0f) 
        {               
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;           
            camera.rect = rect;
        }
        else // add pillarbox
        {
            float scalewidth = 1.0f / scaleheight;
             
            Rect rect = camera.rect;
            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
             
            camera.rect = rect;
        }
    }
}
