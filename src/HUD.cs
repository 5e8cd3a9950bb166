/*
 * A top-left back button, or Escape, returns to the main menu scene.
 */
using UnityEngine;

public class HUD : MonoBehaviour {

	void OnGUI () {
		if(GUI.Button(new Rect(10, 10, 80, 80), "<<") || Input.GetKeyDown(KeyCode.Escape)) {
			Application.LoadLevel("mainmenu");
		}
	}
}
