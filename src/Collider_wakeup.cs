/*
 * Wakes the rigidbody every frame and sets its velocity on request.
 */
using UnityEngine;

using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class Collider_wakeup : MonoBehaviour {

	void Start () {

	}

	void Update () {
		rigidbody.WakeUp();
	}
	
	void setVelocity (Vector3 vel) {
		rigidbody.velocity = vel;
	}
}
