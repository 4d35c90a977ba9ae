/*
 * Any collision launches CollisionCylinder upward, plays effects, freezes Title and hides this
 * object. After 1.25 seconds the next level index is loaded.
 */
using UnityEngine;

public class playButton : MonoBehaviour {

float timer = 0;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			// Resetting the timer to zero stops the countdown, so the load runs only once.
			if (timer < 0) {
				timer = 0;
				Application.LoadLevel(Application.loadedLevel+1);
				
			}
		}
	}
	
	void OnCollisionEnter(){
		GameObject.Find ("CollisionCylinder").rigidbody.AddForce (new Vector3(0, 70000, 0));
		particleSystem.Play();
		timer = 1.25f;
		GameObject.Find ("Title").SendMessage ("Freeze");
		gameObject.renderer.enabled = false;
		GameObject.Find ("poof").audio.Play ();
	}
}
