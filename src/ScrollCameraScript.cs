/*
 * Pans the camera by moving its parent against a single-finger drag.
 */
using UnityEngine;

public class ScrollCameraScript : MonoBehaviour 
{
	public Camera mainCamera;
	public float speed = 0.1f;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(Input.touchCount == 1) 
		{
			Touch touchZero = Input.GetTouch(0);
			
			if (touchZero.phase == TouchPhase.Moved)
			{
				Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
				// A 10-pixel drag to the right at speed 0.1 moves the parent 1 unit along its
				// local negative x.
				mainCamera.transform.parent.transform.Translate(-touchDeltaPosition.x * speed,-touchDeltaPosition.y * speed,0);
			}
		}
	}
}
