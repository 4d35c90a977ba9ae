/*
 * A projectile that hurts CollisionCylinder on contact and lasts 30 s or until it falls below -10.
 * Normal balls hit by AttackSphere fly back at twice its velocity, and a deflected one striking
 * Gooby calls BossHurt and bursts. Giant balls slide left at five units per second and can't be
 * deflected.
 */
using UnityEngine;

public class SlimeBall : MonoBehaviour {

	public bool Giant = false;
	float timer;
	bool deflected = false;
	// Use this for initialization
	void Start () {
		timer = 30f;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.name == "CollisionCylinder") {
			other.SendMessage("Hurt", false);
		}
		if (other.name == "AttackSphere" && !Giant) {
			rigidbody.velocity = other.rigidbody.velocity * 2f;
			deflected = true;
		}
		if (other.name == "Gooby" && !Giant && deflected) {
			other.SendMessage("BossHurt", rigidbody.velocity + Vector3.up * rigidbody.velocity.magnitude);
			Explode();
		}
	}
	
	void Explode() {
		particleSystem.startSpeed *= 1.5f;
		particleSystem.Emit(250);
		// The ball is only hidden; the object stays until its timer or the height check removes
		// it.
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Giant) {
			transform.Translate(-5f * Time.deltaTime, 0, 0);
			SendMessage("UpdateLines");
		}
		timer -= Time.deltaTime;
		if (timer < 0)
			Destroy(gameObject);
		if (transform.position.y < -10f)
			Destroy(gameObject);
	}
}
