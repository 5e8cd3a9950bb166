/*
 * Keeps a flattened, initially hidden mesh turned the same way as the Player object, and shows it
 * once the Player comes within 100 units.
 */
using UnityEngine;

public class FacePlayer : MonoBehaviour {

	private Transform target;

	void Start () {
		Vector3 scale = gameObject.transform.localScale;
		scale.z = 0.00001f;
		gameObject.transform.localScale = scale;
		target = GameObject.Find("Player").transform;
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}
	
	void Update () {
		// Beyond 100 units the frame is skipped, so the mesh stays hidden until the Player first
		// comes near.
		if(Vector3.Distance(target.position,transform.position) > 100) {
			return;
		}
		gameObject.transform.rotation = GameObject.Find("Player").transform.rotation;
		Vector3 scale = gameObject.transform.localScale;
		scale.y = -Mathf.Abs(scale.y);
		gameObject.transform.localScale = scale;
		gameObject.GetComponent<MeshRenderer>().enabled = true;
	}
}
