using UnityEngine;
using System;

public class HideText : MonoBehaviour {

	private DateTime spawnTime = DateTime.Now;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Wall-clock time, so the text disappears six seconds after creation even while the game
		// is paused.
		if((DateTime.Now - spawnTime).TotalSeconds > 6) {
			Destroy(gameObject);
		}
	}
}
