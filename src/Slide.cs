using UnityEngine;

public class Slide : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves 1 unit per second along local negative x, regardless of frame rate.
		transform.Translate(new Vector3(-1f * Time.deltaTime, 0, 0));
	}
}
