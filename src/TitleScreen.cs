/*
 * Cycles the skybox tint and fog colour on a 40-second loop, and puts the original settings back
 * when destroyed.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour {
	float currentTime, currentRed = 1f, currentGreen = 1f, currentBlue = 1f;
	Color saveFog, saveLight, saveTint;
	
	// Use this for initialization
	void Start () {
		saveFog = RenderSettings.fogColor;
		saveLight = RenderSettings.ambientLight;
		saveTint = RenderSettings.skybox.GetColor("_Tint");
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		float modifier = 0f;
		// Each of three 10 s phases nudges the colour by a modifier that grows from 0 to 10/240
		// across the phase. The nudge is added every frame, so the total drift depends on frame
		// rate. From 30 to 40 s nothing changes; then time wraps, but the colour carries over into
		// the next loop.
		if (currentTime < 10f) {
			modifier = currentTime / 240f;
			currentRed += 0.05f * modifier;
			currentGreen -= 0.075f * modifier;
			currentBlue -= 0.15f * modifier;
		}
		else if (currentTime < 20f) {
			modifier = (currentTime - 10f) / 240f;
			currentRed -= 0.4f * modifier;
			currentGreen -= 0.1f * modifier;
			currentBlue += 0.05f * modifier;
		}
		else if (currentTime < 30f) {
			modifier = (currentTime - 20f) / 240f;
			currentRed += 0.15f * modifier;
			currentGreen += 0.2f * modifier;
			currentBlue += 0.05f * modifier;
		}
		else if (currentTime > 40f) {
			currentTime = 0f;
		}
		
		// Clamped to 0..1 so repeated loops can't push a channel out of range.
		if (currentRed > 1f)
			currentRed = 1f;
		if (currentGreen > 1f)
			currentGreen = 1f;
		if (currentBlue > 1f)
			currentBlue = 1f;
		if (currentRed < 0)
			currentRed = 0;
		if (currentGreen < 0)
			currentGreen = 0;
		if (currentBlue < 0)
			currentBlue = 0;
			
		RenderSettings.skybox.SetColor("_Tint", new Color(currentRed, currentGreen, currentBlue, 1f));
		// The fog is the tint lifted by 0.35 on each channel.
		RenderSettings.fogColor = new Color(currentRed + 0.35f, currentGreen + 0.35f, currentBlue + 0.35f, 1f);
	}
	
	/// <summary>
	/// Puts back the fog, ambient and sky tint values captured in Start.
	/// </summary>
	void OnDestroy() {
		RenderSettings.fogColor = saveFog;
		RenderSettings.ambientLight = saveLight;
		RenderSettings.skybox.SetColor("_Tint", saveTint);
	}
}
