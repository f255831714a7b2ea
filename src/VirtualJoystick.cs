/*
 * Turns touches into a world-space drag vector, exposed through public fields on a per-scene
 * singleton. A touch that begins records the start point. While it moves, direction, length and
 * unit direction are measured from that start, and ending or cancelling clears touching. All
 * touches write the same fields, so with several fingers the last one processed in a frame wins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VirtualJoystick : MonoBehaviour {

	public static VirtualJoystick virtualJoystick;
	
	public bool touching;
	public Vector2 vStart;
	public Vector2 vMovedPosition;
	public Vector2 vDirection;
	public Vector2 vDirectionNormalized;
	public float vLength;

	// Use this for initialization
	void Awake () {
		Singelton ();
	}
	
	void Start () {
		
	}
	
	void Update () {
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				touching = true;
				vStart = Camera.main.ScreenToWorldPoint (Input.GetTouch (i).position);
			}
			
			if (Input.GetTouch (i).phase == TouchPhase.Moved) {
				if (touching) {
					vMovedPosition = Camera.main.ScreenToWorldPoint (Input.GetTouch (i).position);
					vDirection = vMovedPosition - vStart;
					vLength = vDirection.magnitude;
					vDirectionNormalized = vDirection / vLength;
				}
			}
			if (Input.GetTouch (i).phase == TouchPhase.Ended || Input.GetTouch (i).phase == TouchPhase.Canceled) {
				touching = false;
			}
		}
	}

	private void Singelton() {
		if (virtualJoystick == null) {
			virtualJoystick = this;
		} else {
			if (virtualJoystick != this) {
				Destroy (this.gameObject);
			}
		}
	}
}
