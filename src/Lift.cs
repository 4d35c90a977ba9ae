/*
 * A platform with three states: 0 waits, 1 rises, 2 sinks back. Any collision while it waits
 * starts a rise at one unit per second until it is liftDistance above its start, which takes five
 * seconds at the default. It then sinks at the same speed and snaps back to the start. While
 * sinking it tells CollisionCylinder it is on the platform, and CollisionCylinder leaving by more
 * than two units clears that.
 */
using UnityEngine;

public class Lift : MonoBehaviour {
	int state = 0;
	Vector3 startingPosition;
	public float liftDistance = 5f;
	
	// Use this for initialization
	void Start () {
		startingPosition = transform.position;
	}
	
	void OnCollisionEnter(Collision other) {
		if (state == 0)
			state = 1;
		if (other.gameObject.name == "CollisionCylinder" && state == 2)
			GameObject.Find("CollisionCylinder").SendMessage("setOnPlatform", true);
	}
	
	void OnCollisionStay(Collision other) {
		if (state == 0)
			state = 1;
		if (other.gameObject.name == "CollisionCylinder" && state == 2)
			GameObject.Find("CollisionCylinder").SendMessage("setOnPlatform", true);
	}
	
	void OnCollisionExit(Collision other) {
		if (other.gameObject.name == "CollisionCylinder" && Vector3.Distance(transform.position, GameObject.Find("CollisionCylinder").transform.position) > 2)
		{
		Debug.Log(Vector3.Distance(transform.position, GameObject.Find("CollisionCylinder").transform.position));
		GameObject.Find("CollisionCylinder").SendMessage("setOnPlatform", false);}
	}
	
	// Update is called once per frame
	void Update () {
		switch (state) {
			case 1:
				if (transform.position.y - startingPosition.y < liftDistance) {
					// UpdateLines goes to this object and its children on each frame it moves.
					BroadcastMessage("UpdateLines");
					transform.position = new Vector3(transform.position.x, transform.position.y + (1f * Time.deltaTime), transform.position.z);
				}
				else {
					state = 2;
				}
				break;
			case 2:
				if (startingPosition.y < transform.position.y) {
					BroadcastMessage("UpdateLines");
					transform.position = new Vector3(transform.position.x, transform.position.y - (1f * Time.deltaTime), transform.position.z);
				}
				else {
					state = 0;
					// Snapping removes the overshoot left by the last frame's step.
					transform.position = startingPosition;
				}
				break;
		}
	}
}
