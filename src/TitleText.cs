/*
 * Flies the text in from 100 units deeper to its placed position, with speed that grows every
 * frame, and tilts it with the mouse. Freeze stops all of this.
 */
using UnityEngine;

public class TitleText : MonoBehaviour {
	Vector3 FinalPosition;
	float modifier;
	bool freeze;
	float timer;
	
	// Use this for initialization
	void Start () {
		FinalPosition = transform.position;
		transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 100);
		freeze = false;
	}
	
	void Freeze() {
		freeze = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!freeze) {
			timer += Time.deltaTime;
			if (transform.position.z > FinalPosition.z) {
				modifier += 0.015f;
				transform.Translate(0, 0, -50f * Time.deltaTime * modifier);
			}
			else if (transform.position.z < FinalPosition.z) {
				// An overshoot snaps the text back to the exact position.
				transform.position = FinalPosition;
				gameObject.BroadcastMessage("UpdateLines");
			}
			// Mouse tilt: x rotation runs from -10 to 10 over 600 pixels of height, and y rotation
			// from 10 to -10 over 960 pixels of width.
			transform.eulerAngles = new Vector3(-10f + (Input.mousePosition.y / 600 * 20f), 10f - (Input.mousePosition.x / 960 * 20f), 0);
			gameObject.BroadcastMessage("UpdateLines");
		}
	}
}
