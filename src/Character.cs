/*
 * Controls the player character. Update records key and mouse state into pressing flags and runs
 * the face, blink, attack and health timers, while FixedUpdate turns the flags into forces on the
 * "CollisionCylinder" rigidbody and the collision callbacks decide whether it is grounded. At zero
 * health Die spends a life and respawns, and when lives run out it sends Activate to the continue
 * prompt and freezes. Update also pulls two hand objects toward points beside the body and writes
 * CrossSectionRenderer.crossSectionDepth, which OnRenderObject uses to draw the outlines.
 */
using UnityEngine;
using System.Globalization;

public class Character : MonoBehaviour
{
	/// <summary>
	/// Cleared by any upward-facing contact and set again by a jump, or by OnCollisionExit while
	/// not on a platform; FixedUpdate picks ground or air control from it.
	/// </summary>
	public bool falling = true;
	public bool onPlatform;
	public Color CharacterColor = Color.black;

	/// <summary>
	/// Limits for the "CollisionCylinder" velocity at the end of FixedUpdate: x 7 becomes 5 and y
	/// -20 becomes -12, while z is halved each step instead.
	/// </summary>
	private float maxRun = 5.0f;
	private float maxFall = 12.0f;

	/// <summary>
	/// Written in Update from key and mouse events and read in FixedUpdate, so input seen between
	/// physics steps is kept; pressingSpace is set only while grounded and cleared only when the
	/// jump force is applied.
	/// </summary>
	private bool pressingUp = false;
	private bool pressingDown = false;
	private bool pressingRight = false;
	private bool pressingLeft = false;
	private bool pressingSpace = false;
	private bool pressingLMB = false;

	private Material CharacterMaterial;
	/// <summary>
	/// Seconds left before the face reverts to DefaultFace; zero means the current face stays until
	/// changed.
	/// </summary>
	private float faceCounter = 0f;
	private Vector3 rightHand = new Vector3(0f, 0f);
	private Vector3 leftHand = new Vector3(0f, 0f);
	/// <summary>
	/// The respawn point in Die and the centre of the z clamp in Update.
	/// </summary>
	private Vector3 spawnPosition;

	public Material HappyFace;
	public Material VeryHappyFace;
	public Material SadFace;
	public Material UpFace;
	public Material ScaredFace;
	public Material AttackFace;

	public AudioClip YaySound;
	public AudioClip OwSound;
	public AudioClip OohSound;
	public AudioClip LandSound;
	public AudioClip AttackSound;

	public int health = 3;
	private Material DefaultFace;

	private Vector3 jumpPosition;
	/// <summary>
	/// Set once either hand strays over 5 units from its target and cleared only when both are
	/// within 0.25, so while a hand springs back its collider is a trigger and passes through
	/// scenery.
	/// </summary>
	private bool springBack = false;
	private float blinkingTimer = 0f;
	private float fallingTimer = 0f;
	private float attackTimer = 0f;

	/// <summary>
	/// Makes FixedUpdate hold everything still with the very happy face, and makes Update stop
	/// after the z clamp; no method here clears it.
	/// </summary>
	public void Freeze()
	{
		freeze = true;
	}

	/// <summary>
	/// A request to clear the flag is ignored while horizontal speed is under 0.1 and the body
	/// moves down, e.g. velocity (0.05, -2) keeps onPlatform true.
	/// </summary>
	public void setOnPlatform(bool value)
	{
		if (!value
			&& Mathf.Abs(rigidbody.velocity.x) < 0.1f
			&& rigidbody.velocity.y < 0f)
				return;			
				
		onPlatform = value;
	}

	void Start ()
	{
		// The material comes from inline shader source: a fixed colour from CharacterColor, alpha
		// blending, no depth writes, no culling and no fog. The invariant culture keeps a dot as
		// the decimal separator, so 0.5 never becomes "0,5" inside the source.
		CharacterMaterial = new Material("Shader \"Lines\" { SubShader { Pass {  Color (" + CharacterColor.r.ToString(CultureInfo.InvariantCulture) + "," + CharacterColor.g.ToString(CultureInfo.InvariantCulture) + "," + CharacterColor.b.ToString(CultureInfo.InvariantCulture) + ",1) Blend SrcAlpha OneMinusSrcAlpha ZWrite Off Cull Off Fog { Mode Off } } } }");
		CharacterMaterial.hideFlags = HideFlags.HideAndDontSave;
		CharacterMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		spawnPosition = transform.position;
		DefaultFace = HappyFace;
	}

	void OnDestroy()
	{
		// The outline material is hidden and never saved, so no scene unload releases it.
		Destroy(CharacterMaterial);
	}

	public void setFace(Material whichFace, float howLong)
	{
		faceCounter = howLong;
		
		// Sounds play only when the face changes; names are compared by prefix, so repeated calls
		// with the same face stay silent.
		if (! GameObject.Find("Character").renderer.sharedMaterial.name.StartsWith(whichFace.name))
		{
			if (whichFace == VeryHappyFace)
				AudioSource.PlayClipAtPoint(YaySound, new Vector3(transform.position.x, transform.position.y, 3.5f));
			
			if (whichFace == UpFace)
				AudioSource.PlayClipAtPoint(OohSound, new Vector3(transform.position.x, transform.position.y, 4));
		}
		
		GameObject.Find("Character").renderer.material = whichFace;
	}

	void OnCollisionEnter(Collision collisionInfo)
	{
		// Contacts with the hands are skipped so they cannot make the character grounded.
		if (collisionInfo.gameObject.name != "Right Hand" && collisionInfo.gameObject.name != "Left Hand")
		{
			foreach (ContactPoint contact in collisionInfo.contacts)
			{
				// The normal's z is replaced by up's z, which is zero, so only its x-y tilt
				// counts; a dot above 0.5 means within 60 degrees of vertical, e.g. (0.7, 0.7)
				// passes at 0.707 and (0.9, 0.44) fails.
				Vector3 ground = (new Vector3(contact.normal.x, contact.normal.y, Vector3.up.z)).normalized;
				
				if (Vector3.Dot(ground, Vector3.up) > 0.5f)
				{
					if (!onPlatform && falling)
						AudioSource.PlayClipAtPoint(LandSound, new Vector3(transform.position.x, transform.position.y, 3));
					
					falling = false;
					jumpPosition = transform.position;
				}
			}
		}
		
		// A "Bird" or a "Gooby" hurts only while not friendly.
		if ((collisionInfo.gameObject.name == "Bird" || collisionInfo.gameObject.name == "Gooby") && !collisionInfo.gameObject.GetComponent<EnemyAI>().friendly)
			Hurt();
	}

	void OnCollisionStay(Collision collisionInfo)
	{
		// Repeats the ground test without sound, so resting contact keeps falling false and
		// jumpPosition current.
		if (collisionInfo.gameObject.name != "Right Hand" && collisionInfo.gameObject.name != "Left Hand")
		{
			foreach (ContactPoint contact in collisionInfo.contacts)
			{
				Vector3 ground = (new Vector3(contact.normal.x, contact.normal.y, Vector3.up.z)).normalized;
				
				if (Vector3.Dot(ground, Vector3.up) > 0.5f)
				{
					falling = false;
					jumpPosition = transform.position;
				}
			}
		}
	}

	void OnCollisionExit()
	{
		// Leaving any contact counts as airborne unless on a platform; a remaining ground contact
		// clears it again in OnCollisionStay.
		if (!onPlatform)
			falling = true;
	}

	void FixedUpdate()
	{
		// Movement and jump forces act on this body, while freezing and attack recoil use this
		// object's own rigidbody.
		var rb = GameObject.Find("CollisionCylinder").rigidbody;
		
		if (freeze)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
			
			GameObject.Find("Right Hand").rigidbody.useGravity = false;
			GameObject.Find("Right Hand").rigidbody.velocity = Vector3.zero;
			GameObject.Find("Left Hand").rigidbody.useGravity = false;
			GameObject.Find("Left Hand").rigidbody.velocity = Vector3.zero;
			
			fallingTimer = 0;
			setFace(VeryHappyFace, 0);
			
			return;
		}

		if (!falling)	// Is grounded
		{
			fallingTimer = 0;
		
			if (pressingSpace)
			{
				RaycastHit hit;
				Physics.Raycast(transform.position, Vector3.down, out hit);
				
				var push = Vector3.zero;
				
				// The jump points halfway between the ground normal, flattened to x-y, and up, at
				// strength 925: flat ground gives (0, 925), a normal of (0.6, 0.8) gives about
				// (292, 878).
				Vector3 groundNormal = (new Vector3(hit.normal.x, hit.normal.y, 0)).normalized;
				push = (groundNormal + Vector3.up).normalized * 925.0f;
				
				rb.AddForce(push);
				falling = true;
				
				if (Random.value < 0.25f)
					setFace(UpFace, 0.95f);
				
				pressingSpace = false;
				
				if (onPlatform)
				{
					onPlatform = false;
				}
			}
			
			if (pressingLeft)
				rb.AddForce(-25,0,0);
			if (pressingRight)
				rb.AddForce(25,0,0);
		}
		else	// In the air
		{
			fallingTimer += Time.deltaTime;
			
			if (pressingLeft)
				rb.AddForce(-15,0,0);
			if (pressingRight)
				rb.AddForce(15,0,0);
		}
		
		// A new attack starts only once the particle effect has finished. The sphere leaves the
		// body along the mouse direction with force 250, the body recoils with 100, and
		// attackTimer keeps the sphere's collider on for 0.7 s.
		if (pressingLMB && ! GameObject.Find("Attack").particleSystem.isPlaying)
		{
			var direction = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z)) - transform.position;
			
			GameObject.Find("Attack").transform.rotation = Quaternion.LookRotation(direction);
			GameObject.Find("Attack").particleSystem.Simulate(0, true);
			GameObject.Find("Attack").particleSystem.Play(true);
			AudioSource.PlayClipAtPoint(AttackSound, new Vector3(transform.position.x, transform.position.y, 2));
				
			GameObject.Find("AttackSphere").transform.position = transform.position;
			GameObject.Find("AttackSphere").rigidbody.velocity = Vector3.zero;
			GameObject.Find("AttackSphere").rigidbody.AddForce(direction.normalized * 250);
			
			rigidbody.AddForce(direction.normalized * -100);
			
			attackTimer = 0.7f;
			setFace(AttackFace, 0.35f);
		}
		
		// While W or S is held, z position is unfrozen and pushed at 100 with the crank sound
		// looping; with neither held, z is frozen again and the sound stops.
		if (pressingUp)
		{
			rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			rb.AddForce(0, 0, 100);
			if (!GameObject.Find("crank").audio.isPlaying)
				GameObject.Find("crank").audio.Play();
		}
		if (pressingDown)
		{
			rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			rb.AddForce(0, 0, -100);
			if (!GameObject.Find("crank").audio.isPlaying)
				GameObject.Find("crank").audio.Play();
		}
		
		if (!pressingUp && !pressingDown)
		{
			rb.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
			GameObject.Find("crank").audio.Stop();
		}
		
		// CAP FALL & RUN SPEED
		rb.velocity = new Vector3((rb.velocity.x < -maxRun) ? -maxRun : ((rb.velocity.x > maxRun) ? maxRun : rb.velocity.x),
							  (rb.velocity.y < -maxFall) ? -maxFall : ((rb.velocity.y > maxFall) ? maxFall : rb.velocity.y), rb.velocity.z * 0.5f);
	}

	private bool freeze = false;

	/// <summary>
	/// force bypasses the blinking protection, as when falling off the level; each accepted hit
	/// costs one health and starts 5 s of blinking.
	/// </summary>
	private void Hurt(bool force = false)
	{	
		if (blinkingTimer == 0 || force)
		{
			health --;
			blinkingTimer = 5;
			
			setFace(ScaredFace, 0.6f);
			AudioSource.PlayClipAtPoint(OwSound, new Vector3(transform.position.x, transform.position.y, 5));
		}
	}

	/// <summary>
	/// Lives are spent even in the "Credits" level, but only elsewhere does reaching exactly zero
	/// show the continue prompt through Activate on "Continue Shadow" and freeze the player, and
	/// only elsewhere are moveables reset.
	/// </summary>
	private void Die()
	{
		health = 3;
		LivesGUI.lives -= 1;
		
		if (Application.loadedLevelName != "Credits")
		{
			if (LivesGUI.lives == 0)
			{
				GameObject.Find("Continue Shadow").SendMessage("Activate");
				Freeze();
			}
		
			ResetMoveables();
		}

		transform.position = spawnPosition;
		rigidbody.velocity = Vector3.zero;
		transform.localEulerAngles = new Vector3(0,0,0);
		DefaultFace = HappyFace;
		setFace(DefaultFace, 0);
		faceCounter = 0;
	}

	private void ResetMoveables()
	{
		foreach (Moveable i in FindObjectsOfType(typeof(Moveable)))
			i.SendMessage("Reset");
	}

	void Update ()
	{
		/* 2D STUFF START */
		var clampedZ = Mathf.Clamp(transform.position.z, spawnPosition.z - 1.65f, spawnPosition.z + 1.65f);
		// Keeps z within 1.65 of the spawn depth; it runs before the freeze check, so it still
		// holds while frozen.
		transform.position = new Vector3(transform.position.x, transform.position.y, clampedZ);
		/* 2D STUFF END */
		
		
		if (freeze)
			return;
		
		if (fallingTimer > 2)
			setFace(ScaredFace, 0.5f);

		if (attackTimer > 0)
		{
			GameObject.Find("AttackSphere").collider.enabled = true;
			attackTimer -= Time.deltaTime;
			
			if (attackTimer < 0)
				attackTimer = 0;
		}
		else
			GameObject.Find("AttackSphere").collider.enabled = false;
		
		if (blinkingTimer > 0)
		{
			// The renderer toggles every 0.05 s: at 4.97 s the floor is 99, odd, so hidden; at
			// 4.93 s it is 98, even, so visible.
			if (Mathf.FloorToInt(blinkingTimer/0.05f)%2 == 1)
				GameObject.Find("Character").renderer.enabled = false;
			else
				GameObject.Find("Character").renderer.enabled = true;

			blinkingTimer -= Time.deltaTime;
			
			if (blinkingTimer < 0)
				blinkingTimer = 0;
		}
		else
			GameObject.Find("Character").renderer.enabled = true;


		// Runs every frame, so hands and DefaultFace follow health; Die resets health to 3, so
		// case 0 fires once per death.
		switch (health)
		{
			case 3:
				GameObject.Find("Right Hand").renderer.enabled = true;
				GameObject.Find("Left Hand").renderer.enabled = true;
				DefaultFace = HappyFace;
				break;
			case 2:
				GameObject.Find("Right Hand").renderer.enabled = false;
				GameObject.Find("Left Hand").renderer.enabled = true;
				DefaultFace = HappyFace;
				break;
			case 1:
				GameObject.Find("Right Hand").renderer.enabled = false;
				GameObject.Find("Left Hand").renderer.enabled = false;
				DefaultFace = SadFace;
				break;
			case 0:
				Die();
				break;
		}
		
		if (faceCounter > 0)
		{
			faceCounter -= Time.deltaTime;
			
			if (faceCounter <= 0)
			{
				setFace(DefaultFace, 0);
				faceCounter = 0;
			}
		}
		
		// Falling below y -5 costs health even while blinking and puts the player 2 above the last
		// ground contact.
		if (transform.position.y <= -5)
		{
			Hurt(true);
			transform.position = new Vector3(jumpPosition.x, jumpPosition.y + 2, jumpPosition.z);
			rigidbody.velocity = Vector3.zero;
			ResetMoveables();
		}
		
		if (Input.GetKeyDown ("space") && !falling)
			pressingSpace = true;
		if (Input.GetKeyDown ("w"))
			pressingUp = true;
		if (Input.GetKeyUp ("w"))
			pressingUp = false;
		if (Input.GetKeyDown ("s"))
			pressingDown = true;
		if (Input.GetKeyUp ("s"))
			pressingDown = false;
		if (Input.GetKeyDown ("a"))
			pressingLeft = true;
		if (Input.GetKeyUp ("a"))
			pressingLeft = false;
		if (Input.GetKeyDown ("d"))
			pressingRight = true;
		if (Input.GetKeyUp ("d"))
			pressingRight = false;
		if (Input.GetMouseButtonDown(0))
			pressingLMB = true;
		if (Input.GetMouseButtonUp(0))
			pressingLMB = false;
			
		/////////////////////
		// CROSS SECTION START
		/////////////////////
		CrossSectionRenderer.crossSectionDepth = transform.position.z - 0.001f;
		
		// Hand targets sit 0.8 to each side and 0.1 up; the crossSectionDepth written above sits
		// just in front of the body for the camera and the outlines.
		var rightTarget = new Vector3(transform.position.x + 0.8f, transform.position.y + 0.1f, transform.position.z);
		var leftTarget = new Vector3(transform.position.x - 0.8f, transform.position.y + 0.1f, transform.position.z);
		
		var rightDistance = Vector3.Distance(rightTarget, GameObject.Find("Right Hand").transform.position);
		var leftDistance = Vector3.Distance(leftTarget, GameObject.Find("Left Hand").transform.position);
		
		if (rightDistance > 5 || leftDistance > 5)
			springBack = true;
		
		if (rightDistance < 0.25f && leftDistance < 0.25f)
			springBack = false;

		if (springBack)
		{
			GameObject.Find("Right Hand").collider.isTrigger = true;
			GameObject.Find("Left Hand").collider.isTrigger = true;
		}
		else
		{
			GameObject.Find("Right Hand").collider.isTrigger = false;
			GameObject.Find("Left Hand").collider.isTrigger = false;
		}
		
		// The pull is the direction times distance times 80, so a hand 2 units off gets force 160;
		// afterwards both hands are pinned 0.19 further in z than the body.
		GameObject.Find("Right Hand").rigidbody.AddForce((rightTarget - GameObject.Find("Right Hand").transform.position).normalized * rightDistance * 80);
		GameObject.Find("Left Hand").rigidbody.AddForce((leftTarget - GameObject.Find("Left Hand").transform.position).normalized * leftDistance * 80);
		
		rightHand = GameObject.Find("Right Hand").transform.position;
		leftHand = GameObject.Find("Left Hand").transform.position;
		
		GameObject.Find("Right Hand").transform.position = new Vector3(rightHand.x, rightHand.y, transform.position.z + 0.19f);
		GameObject.Find("Left Hand").transform.position = new Vector3(leftHand.x, leftHand.y, transform.position.z + 0.19f);
		
		/////////////////////
		// CROSS SECTION END
		/////////////////////
	}

	/// <summary>
	/// Draws closed outlines from 20 points spaced 18 degrees apart on circles of radius 0.5 for
	/// the body and 0.15 for each hand, using the hand positions cached in Update.
	/// </summary>
	void OnRenderObject()
	{
		CharacterMaterial.SetPass(0);
		
		Vector3[] body = new Vector3[20];
		Vector3[] hand = new Vector3[20];
		int i;
		
		for (i = 0; i < 20; i++)
		{
			body[i] = new Vector3(Mathf.Cos(Mathf.PI * 0.1f * i) * 0.5f, Mathf.Sin(Mathf.PI * 0.1f * i) * 0.5f);
			hand[i] = new Vector3(Mathf.Cos(Mathf.PI * 0.1f * i) * 0.15f, Mathf.Sin(Mathf.PI * 0.1f * i) * 0.15f);
		}

		GL.Begin (GL.QUADS);
		
		var lineThickness = 0.025f;
		
		for (var j = 0; j < 20; j++)
		{
			var p1 = body[j] + transform.position;
			var p2 = body[(j + 1) % 20] + transform.position;
			// Each segment becomes a quad offset 0.025 each way along its x-y perpendicular, a
			// band 0.05 wide at crossSectionDepth; the hands sit 0.005 further in z.
			var d = (new Vector3(p2.y - p1.y, p1.x - p2.x, 0)).normalized * lineThickness;
			
			// Checking the renderer makes the outline blink with the body and vanish with hidden
			// hands.
			if (GameObject.Find("Character").renderer.enabled == true)
			{
				GL.Vertex(new Vector3(p1.x - d.x, p1.y - d.y, CrossSectionRenderer.crossSectionDepth));
				GL.Vertex(new Vector3(p1.x + d.x, p1.y + d.y, CrossSectionRenderer.crossSectionDepth));
				GL.Vertex(new Vector3(p2.x + d.x, p2.y + d.y, CrossSectionRenderer.crossSectionDepth));
				GL.Vertex(new Vector3(p2.x - d.x, p2.y - d.y, CrossSectionRenderer.crossSectionDepth));
			}
		}
		
		GL.End();
		
		GL.Begin (GL.QUADS);
		
		for (var m = 0; m < 20; m++)
		{
			var p3 = hand[m] + rightHand;
			var p4 = hand[(m + 1) % 20] + rightHand;
			var d2 = (new Vector3(p4.y - p3.y, p3.x - p4.x, 0)).normalized * lineThickness;
			
			if (GameObject.Find("Right Hand").renderer.enabled == true)
			{
				GL.Vertex(new Vector3(p3.x - d2.x, p3.y - d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p3.x + d2.x, p3.y  + d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p4.x + d2.x, p4.y + d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p4.x - d2.x, p4.y - d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
			}
			
			p3 = hand[m] + leftHand;
			p4 = hand[(m + 1) % 20] + leftHand;
			d2 = (new Vector3(p4.y - p3.y, p3.x - p4.x, 0)).normalized * lineThickness;
			
			if (GameObject.Find("Left Hand").renderer.enabled == true)
			{
				GL.Vertex(new Vector3(p3.x - d2.x, p3.y - d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p3.x + d2.x, p3.y  + d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p4.x + d2.x, p4.y + d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
				GL.Vertex(new Vector3(p4.x - d2.x, p4.y - d2.y, CrossSectionRenderer.crossSectionDepth + 0.005f));
			}
		}
		
		GL.End();
	}
}
