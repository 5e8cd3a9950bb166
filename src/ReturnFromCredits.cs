/*
 * Returns to the main menu scene when this GUI texture is touched or clicked.
 */
using UnityEngine;

public class ReturnFromCredits : MonoBehaviour {

	void Update () {
		if(Input.touchCount > 0) {
			foreach(Touch touch in Input.touches) {
				if(guiTexture.HitTest(touch.position)) {
					Application.LoadLevel("mainmenu");
				}
			}
		}
	}

	void OnMouseUp () {
		Application.LoadLevel("mainmenu");
	}
}
