/*
 * Letterboxes or pillarboxes the camera at start by shrinking its viewport rect to a centred 16:9
 * area.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    Camera _camera = GetComponent<Camera>();
 
 		float targetaspect = 16.0f / 9.0f;
	    float windowaspect = (float)Screen.width / (float)Screen.height;
	    // On a 4:3 screen this is 1.333 / 1.778 = 0.75, giving a height of 0.75 with 0.125 bars
	    // top and bottom; wider screens shrink the width instead.
	    float scaleheight = windowaspect / targetaspect;
	 
	    if (scaleheight < 1.0f) {
	        Rect rect = _camera.rect;
	        rect.width = 1.0f;
	        rect.height = scaleheight;
	        rect.x = 0;
	        rect.y = (1.0f - scaleheight) / 2.0f;
	        _camera.rect = rect;
	    } else {
	        float scalewidth = 1.0f / scaleheight;
	        Rect rect = _camera.rect;
	        rect.width = scalewidth;
	        rect.height = 1.0f;
	        rect.x = (1.0f - scalewidth) / 2.0f;
	        rect.y = 0;
	        _camera.rect = rect;
		}
	}
}
