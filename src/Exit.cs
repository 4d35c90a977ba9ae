/*
 * Ends a level when CollisionCylinder enters this trigger: the cylinder is flung upward, any of
 * four music tracks that are present stop, an end jingle plays and a ten-second timer starts.
 * Update then reveals the results in stages as the timer drops. It freezes the cylinder, shows a
 * results label, then shows the enemy and token percentages, and finally loads the next level. A
 * final exit loads level 0 instead, shows run totals and hides the credit text bodies.
 */
using UnityEngine;

public class Exit : MonoBehaviour {
	float timer;
	public bool FinalExit = false;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "CollisionCylinder") {
			GameObject.Find("CollisionCylinder").rigidbody.AddForce(new Vector3(0, 70000, 0));
			if (GameObject.Find("Silly Fun Loop") != null) {
				GameObject.Find("Silly Fun Loop").audio.Stop();
			}
			if (GameObject.Find("Jaunty Gumption") != null) {
				GameObject.Find("Jaunty Gumption").audio.Stop();
			}
			if (GameObject.Find("Pinball Spring") != null) {
				GameObject.Find("Pinball Spring").audio.Stop();
			}
			if (GameObject.Find("Blipotron") != null) {
				GameObject.Find("Blipotron").audio.Stop();
			}
			GameObject.Find("EndofLevel").audio.Play();
			// Entering again restarts the full ten seconds.
			timer = 10f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (timer > 0f) {
			if (FinalExit) {
				GameObject.Find("Main Camera").GetComponent<Credits>().timer = 51f;
				foreach (GUIText text in GameObject.Find("Body 1").GetComponentsInChildren<GUIText>())
					text.enabled = false;
				foreach (GUIText text in GameObject.Find("Body 2").GetComponentsInChildren<GUIText>())
					text.enabled = false;
				foreach (GUIText text in GameObject.Find("Body 3").GetComponentsInChildren<GUIText>())
					text.enabled = false;
				foreach (GUIText text in GameObject.Find("Body 4").GetComponentsInChildren<GUIText>())
					text.enabled = false;
			}
			timer -= Time.deltaTime;
			if (timer <= 0f) {
				if (FinalExit)
					Application.LoadLevel(0);
				else
					Application.LoadLevel(Application.loadedLevel + 1);
				timer = 0f;
			}
			// Example: 3.5 s after entry the timer is 6.5, so the freeze, the label and the enemy
			// percentage are showing but the token percentage is not yet. These checks run every
			// frame, so Freeze is sent repeatedly.
			if (timer < 9f) {
				GameObject.Find("CollisionCylinder").SendMessage("Freeze");
			}
			if (timer < 8f && !FinalExit) {
				GameObject.Find("Results").guiText.enabled = true;
			}
			if (timer < 7f) {
				if (FinalExit)
					GameObject.Find("EnemyPercent").guiText.text = EnemyAI.FinalPercent() + "%";
				else
					GameObject.Find("EnemyPercent").guiText.text = EnemyAI.Percent() + "%";
				GameObject.Find("EnemyPercent").guiText.enabled = true;
				GameObject.Find("EnemyIcon").guiTexture.enabled = true;
			}
			if (timer < 6f) {
				if (FinalExit)
					GameObject.Find("TokenPercent").guiText.text = TokenGUI.FinalPercent() + "%";
				else
					GameObject.Find("TokenPercent").guiText.text = TokenGUI.Percent() + "%";
				GameObject.Find("TokenPercent").guiText.enabled = true;
				GameObject.Find("TokensIcon").guiTexture.enabled = true;
			}
		}
	}
}
