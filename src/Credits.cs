/*
 * Loads the credits scene when this GUI texture is touched or clicked.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	void Update () {
		if(Input.touchCount > 0) {
			foreach(Touch touch in Input.touches) {
				if(guiTexture.HitTest(touch.position)) {
					Application.LoadLevel("credits");
				}
			}
		}
	}

	void OnMouseUp () {
		Application.LoadLevel("credits");
	}
}
