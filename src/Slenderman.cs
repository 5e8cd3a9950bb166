/*
 * Drives the Slenderman pursuer. Each frame it faces the Player on the horizontal plane, teleports
 * to a random SpawnPoint when far away, walks forward unless blocked, and sets screen
 * interference, static audio and the Player's speed by distance. Start clears the numPages count
 * that Page increments.
 */
using UnityEngine;
using System;

public class Slenderman : MonoBehaviour {

	public AudioClip StaticSound;

	private Transform target;
	private float moveSpeed = 1.4f;
	private System.Random random = new System.Random();
	private DateTime lastTeleport = DateTime.Now;
	private DateTime spawnTime = DateTime.Now;

	// Use this for initialization
	void Start () {
        Debug.Log("Here");
		PlayerPrefs.SetInt("numPages",0);
		Teleport(120);
		target = GameObject.Find("Player").transform;
	}

	// Update is called once per frame
	void Update () {
		Vector3 player = target.position;
		Vector3 lookPoint = new Vector3(player.x,transform.localPosition.y,player.z);
		transform.LookAt(lookPoint);
		float distance = Vector3.Distance(player,transform.position);

		TimeSpan timeSince = DateTime.Now - spawnTime;
		// Teleports only after the first minute since spawn, only while over 20 units away, and at
		// most once every 10 seconds.
		if(distance > 20 && timeSince.TotalMinutes > 1) {
			TimeSpan span = DateTime.Now - lastTeleport;
			if(span.TotalSeconds > 10) {
				lastTeleport = DateTime.Now;
				Teleport(30);
			}
		}

		RaycastHit hit = new RaycastHit();
	    // A hit within 1 unit ahead at height 0.5 ends the frame early, which also skips the speed
	    // update below.
	    if (Physics.Raycast(new Vector3(transform.position.x,0.5f,transform.position.z), transform.TransformDirection(Vector3.forward), out hit, 1)) {
	        return;
	    }
		
        Color alpha = GameObject.Find("Interference").GetComponent<GUITexture>().color;
		// The Player's top speed is 4 normally and 2 within 10 units; for example, at 7 units the
		// interference alpha is 0.16 and the speed is 2.
		int movement = 4;
		if(distance > 5) {
		    if(distance < 10) {
    			alpha.a = distance < 10 ? 0.16f : 0.08f;
    			GameObject.Find("Interference").GetComponent<GUITexture>().color = alpha;
    			GameObject.Find("Interference").GetComponent<GUITexture>().enabled = true;
    			if(!audio.isPlaying) {
    				audio.PlayOneShot(StaticSound);
    			}
    			movement = 2;
    		} else {
    			GameObject.Find("Interference").GetComponent<GUITexture>().enabled = false;
    			audio.Stop();
    		}
    		Vector3 direction = new Vector3(player.x,transform.position.y,player.z) - transform.position;
    		direction.Normalize();
            float movementSpeed = moveSpeed * Time.deltaTime;
            // Moves along its facing at 1.4 units per second, independent of frame rate through
            // deltaTime.
            GetComponent<CharacterController>().Move(transform.forward * movementSpeed);
		} else {
			// Within 5 units the interference is strongest, and the Player's motor and heartbeat
			// are switched off.
			if(!audio.isPlaying) {
				audio.PlayOneShot(StaticSound);
			}
			alpha.a = 0.25f;
			GameObject.Find("Interference").GetComponent<GUITexture>().color = alpha;
			GameObject.Find("Interference").GetComponent<GUITexture>().enabled = true;
			GameObject.Find("Player").GetComponent<CharacterMotor>().enabled = false;
			GameObject.Find("Player").GetComponent<HeartBeat>().enabled = false;
		}

		CharacterMotor characterMotor = GameObject.Find("Player").GetComponent<CharacterMotor>();
		characterMotor.movement.maxForwardSpeed = movement;
		characterMotor.movement.maxBackwardsSpeed = movement;
		characterMotor.movement.maxSidewaysSpeed = movement;
	}

	void Teleport(int distance) {
		// Needs at least one SpawnPoint-tagged object; with 4 spawns, a value of 0.3 gives
		// ceil(1.2) = 2, then index 1.
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("SpawnPoint");
		// Ceil of value times count, at least 1, minus one, gives an index from 0 to Length-1.
		int spawn = Math.Max(1, (int)Mathf.Ceil(UnityEngine.Random.value * spawns.Length));
		spawn--;
		Debug.Log(spawn);
		Vector3 spawnPos = spawns[spawn].transform.position;
		// Keeps its own height and takes only x and z from the spawn point.
		Vector3 translatedPosition = new Vector3(spawnPos.x,transform.position.y,spawns[spawn].transform.position.z);
		transform.position = translatedPosition;
	}
	
}
