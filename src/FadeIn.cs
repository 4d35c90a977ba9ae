using UnityEngine;

public class FadeIn : MonoBehaviour {
	float timer;
	// Use this for initialization
	void Start () {
		gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r, gameObject.guiTexture.color.g, gameObject.guiTexture.color.b, 0);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// Alpha starts rising 6 seconds in and reaches 1 at 8 seconds. It isn't clamped
		// afterwards.
		if (timer > 6f)
			gameObject.guiTexture.color = new Color(gameObject.guiTexture.color.r, gameObject.guiTexture.color.g, gameObject.guiTexture.color.b, (timer - 6f)/2f);
	}
}
