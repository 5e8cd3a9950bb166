// Stand-in for the outside CharacterMotor script: walks the body along its facing by the move axes.
using UnityEngine;

public class CharacterMotorMovement {
	public float maxForwardSpeed, maxBackwardsSpeed, maxSidewaysSpeed;
}

public class CharacterMotor : MonoBehaviour {
	public CharacterMotorMovement movement = new CharacterMotorMovement();

	void Update () {
		float forward = Input.GetAxis("Vertical");
		Vector3 move = new Vector3(Input.GetAxis("Horizontal") * movement.maxSidewaysSpeed, 0, forward * (forward > 0 ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
		GetComponent<CharacterController>().Move(transform.TransformDirection(move) * Time.deltaTime);
	}
}
