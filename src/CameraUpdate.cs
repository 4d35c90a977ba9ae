/*
 * Keeps the camera on the player and its clipping at the cross-section plane. Start picks a skybox
 * tint by level index and derives fog from it; Update follows "CollisionCylinder" and reads
 * CrossSectionRenderer.crossSectionDepth, which Character.Update writes.
 */
using UnityEngine;

public class CameraUpdate : MonoBehaviour
{
	public bool FollowPlayer = true;

	void Start()
	{
		camera.nearClipPlane = 10f;
		
		var level = Application.loadedLevel;
		
		// Other level indices keep the material's current tint; only level 6 also changes the
		// ambient light.
		switch (level)
		{
			case 0:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.65f, 0.65f, 0.65f, 1));
				break;
			case 1:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.65f, 0.65f, 0.65f, 1));
				break;
			case 2:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.55f, 0.55f, 0.55f, 1));
				break;
			case 3:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.75f, 0.65f, 0.5f, 1));
				break;
			case 4:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.8f, 0.625f, 0.4f, 1));
				break;
			case 5:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.9f, 0.55f, 0.3f, 1));
				break;
			case 6:
				RenderSettings.skybox.SetColor("_Tint", new Color(0.475f, 0.375f, 0.375f, 1));
				RenderSettings.ambientLight = new Color(0.77f, 0.72f, 0.68f);
				break;
		}
			
		var c = RenderSettings.skybox.GetColor("_Tint");
		// Fog lightens the tint: each channel times 0.7 plus 0.4, so 0.65 gives 0.855.
		RenderSettings.fogColor = new Color(c.r * 0.7f + 0.4f, c.g * 0.7f + 0.4f, c.b * 0.7f + 0.4f, 1);
	}

	void Update ()
	{
		// Height never goes below 3.35 even when the player does; z stays where the camera was
		// placed.
		if (FollowPlayer)
			gameObject.transform.position = new Vector3(GameObject.Find("CollisionCylinder").transform.position.x,
													(GameObject.Find("CollisionCylinder").transform.position.y > 3.35f) ? GameObject.Find("CollisionCylinder").transform.position.y : 3.35f,
													gameObject.transform.position.z);

		camera.nearClipPlane = CrossSectionRenderer.crossSectionDepth - 0.01f;
	}
}
