/*
 * Waits hidden until Character.Die sends Activate, then shows the continue texts and counts down
 * from 11 s; a click in time reloads the current level with 3 lives, tokens 0 and total tokens
 * halved, otherwise level 0 loads.
 */
using UnityEngine;

public class ContinueScript : MonoBehaviour
{
	private float timer;
	private bool inactive;

	void Start()
	{
		timer = 11;
		inactive = true;
	}

	void Activate()
	{
		inactive = false;
		
		GameObject.Find("Continue").guiText.enabled = true;
		GameObject.Find("Continue Shadow").guiText.enabled = true;
		GameObject.Find("Countdown").guiText.enabled = true;
		GameObject.Find("Countdown Shadow").guiText.enabled = true;
		GameObject.Find("Click here").guiText.enabled = true;
		GameObject.Find("Click here Shadow").guiText.enabled = true;
	}

	void Update()
	{
		if (! inactive)
		{
			timer -= Time.deltaTime;
			
			if (timer < 0)
				Application.LoadLevel(0);
				
			// The cast truncates, so the display shows 10 right after activation and 0 in the last
			// second.
			GameObject.Find("Countdown").guiText.text = "" + (int)timer;
			GameObject.Find("Countdown Shadow").guiText.text = "" + (int)timer;
			
			if (Input.GetMouseButtonUp(0))
			{
				TokenGUI.totalTokens = (int)(TokenGUI.totalTokens * 0.5f);
				TokenGUI.tokens = 0;
				LivesGUI.lives = 3;
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
}
