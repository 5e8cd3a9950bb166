/*
 * Main-menu control: touching or clicking this GUI texture starts the game scene, and Escape quits
 * the application.
 */
using UnityEngine;

public class NewGame : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		if(Input.touchCount > 0) {
			foreach(Touch touch in Input.touches) {
				if(guiTexture.HitTest(touch.position)) {
					StartNewGame();
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
	
	void OnMouseUp() {
		StartNewGame();
	}
	
	void StartNewGame() {
		// Shows the Loading texture so it is on screen while the scene loads.
		GameObject.Find("Loading").GetComponent<GUITexture>().enabled = true;
		Application.LoadLevel("gamescene");
	}
}
