/*
 * Loops the thunder clip on this object's AudioSource and adds heartbeat one-shots whose interval
 * shortens as the Slenderman object gets closer.
 */
using UnityEngine;
using System;

public class HeartBeat : MonoBehaviour {

	public AudioClip HeartBeatSound;
	public AudioClip Thunder;

	private DateTime lastHeartBeat = DateTime.Now;

	// Use this for initialization
	void Start () {
		audio.loop = true;
		audio.clip = Thunder;
		audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		// Once Slenderman is gone, Find returns null and the catch simply stops the heartbeat.
		try {
			if((DateTime.Now - lastHeartBeat).TotalMilliseconds > GetDuration()) {
				lastHeartBeat = DateTime.Now;
				audio.PlayOneShot(HeartBeatSound);
			}
		} catch(System.NullReferenceException) {}
	}

	/// <summary>
	/// Interval in ms: over 40 units gives 2000, under 20 gives 500, 20 to under 40 gives 1000, and
	/// exactly 40 gives 1500.
	/// </summary>
	private int GetDuration() {
		float dist = Vector3.Distance(transform.position,GameObject.Find("Slenderman").transform.position);
		if(dist > 40) {
			return 2000;
		} else if(dist < 20) {
			return 500;
		} else if(dist < 40) {
			return 1000;
		} else {
			return 1500;
		}
	}

}
