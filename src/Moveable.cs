/*
 * Holds an object still until something touches it, then drops it under gravity after a short
 * delay. The delay is 0.25 s after CollisionCylinder and 0.01 s after anything else, and
 * collisions with the hands never trigger it. An AttackSphere hit releases the object at once and
 * pushes it with 70 times the sphere's velocity.
 */
using UnityEngine;

public class Moveable : MonoBehaviour {
	float countDown;
	Vector3 startPosition;
	Quaternion startRotation;
	
	void OnCollisionEnter(Collision other) {
		if (other.collider.name == "Left Hand" || other.collider.name == "Right Hand")
			return;
		if (other.collider.name == "CollisionCylinder") {
			// A countdown that is already running isn't restarted by further contacts.
			if (countDown == 0) {
				countDown = 0.25f;
			}
		}
		else {
			if (countDown == 0)
				countDown = 0.01f;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.name == "AttackSphere") {
			rigidbody.useGravity = true;
			rigidbody.isKinematic = false;
			rigidbody.AddForce(other.rigidbody.velocity * 70);
		}
	}
	
	// Use this for initialization
	void Start () {
		startPosition = transform.position;
		startRotation = transform.rotation;
	}
	
	/// <summary>
	/// Only a released object is put back in its start pose and held again; UpdateLines is sent
	/// only within 12 units of Character.
	/// </summary>
	void Reset () {
		if (!rigidbody.isKinematic) {
			transform.position = startPosition;
			transform.rotation = startRotation;
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			if (Vector3.Distance(GameObject.Find("Character").transform.position, transform.position) < 12f)
				SendMessage("UpdateLines");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (countDown > 0) {
			countDown -= Time.deltaTime;
			if (countDown <= 0) {
				rigidbody.useGravity = true;
				rigidbody.isKinematic = false;
				countDown = 0;
			}
		}
	}
}
