using UnityEngine;

public class Light : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 target = GameObject.Find("Character").transform.position;
		// Keeps the light at a fixed offset above, left of and in front of the character.
		transform.position = target  + new Vector3(-5f, 20f, -10f);
	}
}
