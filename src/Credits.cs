/*
 * Runs the credits: four groups of GUIText, "Body 1" to "Body 4", are enabled fully transparent in
 * Start and faded in and out on a single timer in Update, while a bird or a crate drops in during
 * every fifth second.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
	/// <summary>
	/// Public, so a starting offset can be set in the inspector; Update only adds to it.
	/// </summary>
	public float timer;

	private bool spawnOne = false;
	public Rigidbody Bird;
	public Rigidbody Crate;

	void Start()
	{
		for (int n = 1; n < 5; n ++)
		{
			foreach (GUIText t in GameObject.Find("Body " + n).GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, 0);
			}
		}
	}

	void Update()
	{
		timer += Time.deltaTime;
		
		// Each window writes alpha as a 3 s ramp, e.g. 1.5 s gives 0.5, and between windows alpha
		// keeps the last value written. Body 1 shows from 0 to 10 s, Body 2 from 10 to 20, Body 3
		// from 20 to 33 and Body 4 from 33 to 50.
		if (timer > 0 && timer < 3)
		{
			foreach (GUIText t in GameObject.Find("Body 1").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, timer/3);
			}
		}
		
		if (timer > 7 && timer < 10)
		{
			foreach (GUIText t in GameObject.Find("Body 1").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (10-timer)/3);
			}
		}
		
		if (timer > 10 && timer < 13)
		{
			foreach (GUIText t in GameObject.Find("Body 2").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (timer-10)/3);
			}
		}
		
		if (timer > 17 && timer < 20)
		{
			foreach (GUIText t in GameObject.Find("Body 2").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (20-timer)/3);
			}
		}
		
		if (timer > 20 && timer < 23)
		{
			foreach (GUIText t in GameObject.Find("Body 3").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (timer-20)/3);
			}
		}
		
		if (timer > 30 && timer < 33)
		{
			foreach (GUIText t in GameObject.Find("Body 3").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (33-timer)/3);
			}
		}
		
		if (timer > 33 && timer < 36)
		{
			foreach (GUIText t in GameObject.Find("Body 4").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (timer-33)/3);
			}
		}
		
		if (timer > 47 && timer < 50)
		{
			foreach (GUIText t in GameObject.Find("Body 4").GetComponentsInChildren<GUIText>())
			{
				t.enabled = true;
				t.material.color = new Color(t.material.color.r, t.material.color.g, t.material.color.b, (50-timer)/3);
			}
		}
		
		// Spawning runs while the whole-second part of timer is a multiple of 5, i.e. during 0-1
		// s, 5-6 s and so on; spawnOne allows one spawn per such second and resets outside it.
		if (Mathf.FloorToInt(timer) % 5 == 0)
		{
			if (! spawnOne)
			{
				if (Random.value > 0.5f)
				{
					Rigidbody bird = (Rigidbody)Instantiate(Bird, new Vector3(Random.value * 20 - 10, 15, 18.5f), Quaternion.identity);
					spawnOne = true;
					// Friendly birds do not hurt the character when they touch it.
					bird.GetComponent<EnemyAI>().friendly = true;
					bird.GetComponent<ParticleSystem>().Play();
				}
				else
				{
					var crate = (Rigidbody)Instantiate(Crate, new Vector3(Random.value * 20 - 10, 15, 17), Quaternion.identity);
					spawnOne = true;
					
					// Random torque of up to 30 per axis sets the crate tumbling as it falls.
					crate.rigidbody.AddTorque(new Vector3(Random.value * 30, Random.value * 30, Random.value * 30));
				}
			}
		}
		else
		{
			spawnOne = false;
		}
	}
}
