/*
 * Drives enemy slimes and birds that hop or flap toward the object named Character, fire slime
 * balls, and turn friendly when touched by a trigger named AttackSphere. Static counters compare
 * enemies converted with enemies present, per level and over the whole run, and Percent and
 * FinalPercent turn those counts into the figures shown at a level's end. A boss slime can't be
 * converted. Instead, BossHurt is reached by message and takes one of its three lives per hit; the
 * last hit splits the boss into small slimes and knocks the Gate loose. FixedUpdate runs the AI
 * only near Character, and Update pins depth and picks the material by friendliness.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {
	/// <summary>
	/// Lizard has no case in FixedUpdate, so such an enemy only gets the gravity switch and the
	/// depth and material handling in Update.
	/// </summary>
	public enum AIType {Slime, Bird, Lizard};
	public AIType type = AIType.Slime;
	
	bool danceToggle;
	/// <summary>
	/// flapTimer counts down once per FixedUpdate step and gates every hop, shot and flap;
	/// bossLives belongs to each instance and only falls in BossHurt.
	/// </summary>
	int flapTimer = 100, bossLives = 3;
	public bool friendly;
	public Material texture, happyTexture;
	
	public Rigidbody SlimeBall, GiantSlimeBall, newGooby;
	bool onGround;
	/// <summary>
	/// Static, so shared by every enemy. maxTotalFoes and totalFoes keep adding up across level
	/// loads, while the first enemy to start after a load counts its level and resets foes to 0.
	/// </summary>
	static int maxFoes = 0, maxTotalFoes = 0, foes = 0, totalFoes = 0;
	// The Character of the load whose foes are counted, so enemies spawned later count nothing.
	static GameObject countedFor;
	public AudioClip attackSound, bigAttackSound;
	
	public ParticleSystem convertSystem;
	
	public bool boss = false;
	
	float hurtTimer = 0f;
	
	void Start () {
		// When no Character exists, Find returns null, which equals an unset countedFor, so
		// nothing is counted.
		if (countedFor == GameObject.Find("Character"))
			return;
		countedFor = GameObject.Find("Character");
		if (Application.loadedLevelName == "Level 2-3")
			maxFoes = 3;
		else
			maxFoes = GameObject.FindGameObjectsWithTag("Foe").Length;
		maxTotalFoes += maxFoes;
		foes = 0;
	}
	
	/// <summary>
	/// Share of this level's enemies converted, truncated: 2 of 3 gives 66.67, returned as 66; with
	/// no enemies counted it reports 100.
	/// </summary>
	public static int Percent() {
		if (maxFoes == 0)
			return 100;
		return (int)(((float)foes / (float)maxFoes) * 100f);
	}
	
	public static int FinalPercent() {
		if (maxTotalFoes == 0)
			return 100;
		return (int)(((float)totalFoes / (float)maxTotalFoes) * 100f);
	}
	
	void OnTriggerEnter(Collider other) {
		// The friendly check keeps a second hit from counting the same enemy twice, and bosses are
		// never converted this way.
		if (other.name == "AttackSphere" && !friendly && !boss) {
			friendly = true;
			particleSystem.Play();
			foes++;
			totalFoes++;
			ParticleSystem ps = Instantiate(convertSystem) as ParticleSystem;
			ps.transform.parent = gameObject.transform;
			ps.transform.position = transform.position;
			ps.Play();
		}
	}
	
	void BossHurt(Vector3 force) {
		// hurtTimer gives the boss two seconds between hits; Update counts it back down to zero.
		if (boss && hurtTimer == 0f) {
			bossLives--;
			// Starting from three lives, the first two hits shrink the boss to 0.9 and then 0.81
			// of its size and lob one small copy at Character.
			if (bossLives > 0) {
				transform.localScale *= 0.9f;
				Rigidbody newGoob = Instantiate(newGooby) as Rigidbody;
				newGoob.rigidbody.drag = 0;
				newGoob.rigidbody.useGravity = true;
				// Copies are marked non-boss right after Instantiate, before their own Start and
				// FixedUpdate run.
				newGoob.GetComponent<EnemyAI>().boss = false;
				newGoob.transform.localScale *= 0.2f;
				newGoob.transform.position = new Vector3(transform.position.x, transform.position.y + 5, transform.position.z);
				newGoob.rigidbody.velocity = BallisticVel(GameObject.Find("Character").transform.position, 55f) * 1.15f;
				rigidbody.AddForce(force * 90f);
				hurtTimer = 2f;
			}
			else {
				// Last life: three small copies burst out left, up and right, the Gate is released
				// to fall and spin away, and the boss is destroyed.
				Rigidbody newGoob1 = Instantiate(newGooby) as Rigidbody;
				newGoob1.rigidbody.drag = 0;
				newGoob1.rigidbody.useGravity = true;
				newGoob1.GetComponent<EnemyAI>().boss = false;
				newGoob1.transform.localScale *= 0.2f;
				newGoob1.transform.position = new Vector3(transform.position.x - 1.2f, transform.position.y - 0.5f, transform.position.z);
				newGoob1.rigidbody.AddForce(-500, 900, 0);
				Rigidbody newGoob2 = Instantiate(newGooby) as Rigidbody;
				newGoob2.rigidbody.drag = 0;
				newGoob2.rigidbody.useGravity = true;
				newGoob2.GetComponent<EnemyAI>().boss = false;
				newGoob2.transform.localScale *= 0.2f;
				newGoob2.transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
				newGoob2.rigidbody.AddForce(0, 900, 0);
				Rigidbody newGoob3 = Instantiate(newGooby) as Rigidbody;
				newGoob3.rigidbody.drag = 0;
				newGoob3.rigidbody.useGravity = true;
				newGoob3.GetComponent<EnemyAI>().boss = false;
				newGoob3.transform.localScale *= 0.2f;
				newGoob3.transform.position = new Vector3(transform.position.x + 1.2f, transform.position.y - 0.5f, transform.position.z);
				newGoob3.rigidbody.AddForce(500, 900, 0);
				GameObject.Find("Gate").rigidbody.isKinematic = false;
				GameObject.Find("Gate").rigidbody.useGravity = true;
				GameObject.Find("Gate").rigidbody.AddForce(-1100, 900, 0);
				GameObject.Find("Gate").rigidbody.AddTorque(0, 0, 600);
				Destroy(gameObject);
				// Destroy takes effect at the end of the frame, so this lookup still runs.
				GameObject.Find("boom").audio.Play();
			}
		}
	}
	
	/// <summary>
	/// Any collision sets this, not only contact with the ground.
	/// </summary>
	void OnCollisionEnter() {
		onGround = true;
	}
	
	void OnCollisionExit() {
		onGround = false;
	}
	
	/// <summary>
	/// Launch velocity that carries a body from here to target when fired at the given elevation
	/// angle. The horizontal distance d and height h give a range of d + h/tan(a) and a speed of
	/// sqrt(g·range/sin 2a), aimed along a vector raised to that angle. Example: a target 10 units
	/// away on the level at 45°, with gravity 9.81, gives a speed of about 9.9 along (10, 10)
	/// normalized.
	/// </summary>
	Vector3 BallisticVel(Vector3 target, float angle) {
	    var  dir = target - transform.position;
	    var h = dir.y;
	    dir.y = 0;
	    var dist = dir.magnitude;
	    var a = angle * Mathf.Deg2Rad;
	    dir.y = dist * Mathf.Tan(a);
	    dist += h / Mathf.Tan(a);
	    var vel = Mathf.Sqrt(dist * Mathf.Abs(Physics.gravity.magnitude) / Mathf.Sin(2 * a));
	    return vel * dir.normalized;
	}
	
	void FixedUpdate() {
		Vector3 target = GameObject.Find("Character").transform.position;
		
		// Beyond 16 units gravity is switched off and the AI is skipped, so distant enemies stay
		// put until Character comes near.
		if (Vector3.Distance(target, transform.position) > 16f) {
			rigidbody.useGravity = false;
			return;
		}
		else
			rigidbody.useGravity = true;
		
		switch(type) {
			case AIType.Slime:
				if (flapTimer > 0)
					flapTimer--;
				
				// Turns the slime toward Character by setting y rotation to 0 when Character is to
				// the left and 180 otherwise.
				if (target.x < transform.position.x)
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.z);
				else
					transform.eulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);

				// Friendly slimes dance: every 30 steps they hop alternately right and left.
				if (friendly) {
					if (flapTimer == 0) {
						flapTimer = 30;
						danceToggle = !danceToggle;
						if (danceToggle)
							rigidbody.AddForce(750, 350, 0);
						else
							rigidbody.AddForce(-750, 350, 0);
					}
				}
				else {
					if (flapTimer == 0) {
						// Boss reload grows with remaining lives: 325 steps at three lives, 250 at
						// two, 175 at one.
						if (boss)
							flapTimer = 100 + (75 * bossLives);
						else
							flapTimer = 150;
						// A shot needs a gap of over 1 unit and under 12, or under 16 for the
						// boss.
						if (Vector3.Distance(target, transform.position) > 1f) {
							if (Vector3.Distance(target, transform.position) < 12f || (Vector3.Distance(target, transform.position) < 16f && boss)) {
								// The chance of a giant ball falls as lives drop: a value above
								// 0.4 is 60% at three lives, 50% at two, 40% at one.
								if (boss && Random.value > 0.4f + (0.1f*(3 - bossLives))) {
									Rigidbody slimeball = Instantiate(GiantSlimeBall) as Rigidbody;
									// The ball is placed at Character's depth rather than the
									// slime's.
									slimeball.transform.position = new Vector3(transform.position.x, transform.position.y, target.z);
									rigidbody.AddForce(400, 1000, 0);
									AudioSource.PlayClipAtPoint(bigAttackSound, new Vector3(transform.position.x, transform.position.y, 1.5f));
								}
								else {
									Rigidbody slimeball = Instantiate(SlimeBall) as Rigidbody;
									slimeball.transform.position = new Vector3(transform.position.x, transform.position.y, target.z);
									Vector3 cylinder = GameObject.Find("CollisionCylinder").transform.position;
									// Aims at CollisionCylinder with a random elevation of 35 to
									// 45 degrees; a velocity of 1 or less is not applied, and the
									// prefab's own motion is kept.
									Vector3 velocity = BallisticVel(cylinder, (Random.value*10f) + 35f);
									if (velocity.magnitude > 1f)
										slimeball.velocity = velocity;
									if (boss)
										slimeball.transform.localScale *= 2;
									// The slime jumps either way; only the direction of its spin
									// is random.
									if (Random.value > 0.5f) {
										rigidbody.AddForce(0, 1800, 0);
										rigidbody.AddTorque(0, 0, 20);
									}
									else {
										rigidbody.AddForce(0, 1800, 0);
										rigidbody.AddTorque(0, 0, -20);
									}
									AudioSource.PlayClipAtPoint(attackSound, new Vector3(transform.position.x, transform.position.y, 0.5f));
								}
							}
						}
					}
				}
				
				break;
				
			case AIType.Bird:
				if (flapTimer > 0)
					flapTimer--;
				
				if (friendly) {
					if (flapTimer == 0) {
						flapTimer = 30;
						danceToggle = !danceToggle;
						if (danceToggle)
							rigidbody.AddForce(75, 35, 0);
						else
							rigidbody.AddForce(-75, 35, 0);
					}
				}
				else {
					// A hostile bird resting on something flaps only when Character is over 2
					// units higher or lower, and crawls toward it each step; in the air it flaps
					// whenever the timer allows.
					if (onGround) {
						if (Mathf.Abs(target.y - transform.position.y) > 2 && flapTimer == 0)
							Flap();
						if (transform.position.x < target.x)
							rigidbody.AddForce(6, 0, 0);
						else
							rigidbody.AddForce(-6, 0, 0);
					}
					else if (flapTimer == 0)
						Flap();
				}
				
				break;
				
		}
	}
	
	/// <summary>
	/// Flap strength and the next wait depend on Character's height: when Character is higher, a
	/// 700 push and 20 to 40 steps, otherwise 450 and 40 to 65; a small torque starts a spin only
	/// when there is none.
	/// </summary>
	void Flap() {
		Vector3 target = GameObject.Find("Character").transform.position;
		if (target.y > transform.position.y) {
			flapTimer = 20 + (int)(Random.value * 20);
			rigidbody.AddForce(0, 700, 0);
		}
		else {
			flapTimer = 40 + (int)(Random.value * 25);
			rigidbody.AddForce(0, 450, 0);
		}
		if (transform.position.x < target.x)
			rigidbody.AddForce(200, 0, 0);
		else
			rigidbody.AddForce(-200, 0, 0);
		if (rigidbody.angularVelocity == Vector3.zero)
			rigidbody.AddTorque(0, 0, 5);
	}
	
	void Update() {
		// Clamped to zero so the exact-zero test in BossHurt can pass again.
		if (hurtTimer > 0) {
			hurtTimer -= Time.deltaTime;
			if (hurtTimer < 0)
				hurtTimer = 0;
		}
		// Runs every frame: depth follows Character with a 0.2 offset for hostile enemies and 0.5
		// for friendly ones, and the material matches the current state.
		if (!friendly) {
			transform.position = new Vector3(transform.position.x, transform.position.y, GameObject.Find("Character").transform.position.z + 0.2f);
			renderer.material = texture;
		}
		else {
			transform.position = new Vector3(transform.position.x, transform.position.y, GameObject.Find("Character").transform.position.z + 0.5f);
			renderer.material = happyTexture;
		}
	}
}
