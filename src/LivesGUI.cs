/*
 * Shows as many of the three life icons as the static lives count, checked every frame. Because
 * lives is static, it carries across level loads. Values outside 0 to 3 match no case and leave
 * the icons as they were.
 */
using UnityEngine;

public class LivesGUI : MonoBehaviour {
	
	public static int lives = 3;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		switch(lives) {
			case 0:
				GameObject.Find("Life1").guiTexture.enabled = false;
				GameObject.Find("Life2").guiTexture.enabled = false;
				GameObject.Find("Life3").guiTexture.enabled = false;
				break;
			case 1:
				GameObject.Find("Life1").guiTexture.enabled = true;
				GameObject.Find("Life2").guiTexture.enabled = false;
				GameObject.Find("Life3").guiTexture.enabled = false;
				break;
			case 2:
				GameObject.Find("Life1").guiTexture.enabled = true;
				GameObject.Find("Life2").guiTexture.enabled = true;
				GameObject.Find("Life3").guiTexture.enabled = false;
				break;
			case 3:
				GameObject.Find("Life1").guiTexture.enabled = true;
				GameObject.Find("Life2").guiTexture.enabled = true;
				GameObject.Find("Life3").guiTexture.enabled = true;
				break;
		}
	}
}
