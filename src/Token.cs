/*
 * Acts as a collectible token. When an object named "CollisionCylinder" enters its trigger while
 * the TokenMesh child is visible, it increments both static counters in TokenGUI, plays its
 * particles, hides the mesh and destroys itself after 3 seconds. It then sets a face on that
 * object's Character. While visible, Update spins the mesh, and unless IconToken is set, it keeps
 * the token one unit ahead of "Character" on z.
 */
using UnityEngine;

public class Token : MonoBehaviour {
	
	public bool IconToken = false;
	// Use this for initialization
	void Start () {
				}
	void OnTriggerEnter(Collider other){
		if (IconToken == true) {
			return;	
		}
		// The visibility check stops a second count during the 3-second wait before destruction,
		// because the mesh is hidden as soon as the token is collected.
		if(transform.FindChild("TokenMesh").renderer.enabled && other.name == "CollisionCylinder"){ 
			TokenGUI.tokens++;
			TokenGUI.totalTokens++;
			GetComponentInChildren< ParticleSystem >().Play ();
			transform.FindChild("TokenMesh").renderer.enabled = false;
			Destroy(this.gameObject, 3.0f);
			Character c = GameObject.Find("CollisionCylinder").GetComponent<Character> ();
			if (c!=null){
				// Health of exactly 1 gives HappyFace, and any other value gives VeryHappyFace.
				if (c.health == 1) {
					c.setFace (c.HappyFace, 0.5f);
				} else {
					c.setFace (c.VeryHappyFace, 0.5f);
				}
			}			
		}
	}
	// Update is called once per frame
	void Update () {
				if(transform.FindChild("TokenMesh").renderer.enabled){
			if (IconToken == false) {
				transform.position = new Vector3(transform.position.x, transform.position.y, GameObject.Find("Character").transform.position.z + 1.0f);
			}
			transform.FindChild("TokenMesh").transform.Rotate(0f,60f*Time.deltaTime, 0f);
		}

	
	}
}
