/*
 * A collectible: when the Player enters its trigger, it is removed, adds one to the numPages count
 * in PlayerPrefs and spawns a message. The sixth pickup also enables the Sun light and removes
 * Slenderman.
 */
using UnityEngine;

public class Page : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
		
	// Update is called once per frame
	void Update () {
		
	}
		
	void OnTriggerEnter(Collider other) {
		if(other.gameObject.name=="Player")
		{
			// The loaded prefab's text is set before Instantiate, so the spawned copy shows the
			// final message.
			GameObject obj = (GameObject) Resources.Load ("GotPage");
			obj.GetComponent<GUIText>().text = "You found a tape.";
			Destroy(gameObject);
			int numPages = PlayerPrefs.GetInt("numPages");
			numPages ++;
			PlayerPrefs.SetInt("numPages", numPages);
			if(numPages == 6) {
				obj.GetComponent<GUIText>().text = "Slenderman retreats from your mind.";
                GameObject.Find("Sun").GetComponent<Light>().enabled = true;
				GameObject.DestroyObject(GameObject.Find("Slenderman"));
			}
			Instantiate(obj);
		}
	}
}
