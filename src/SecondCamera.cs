using UnityEngine;

public class SecondCamera : MonoBehaviour {
	public Shader shader;
	// Use this for initialization
	void Start () {
		camera.farClipPlane = 10f;
	}
	
	// Update is called once per frame
	void Update () {
		// Far clip follows the cross-section depth, with 0.001 added so geometry at exactly that
		// depth still renders.
		camera.farClipPlane = CrossSectionRenderer.crossSectionDepth + 0.001f;
	}
	
	void OnPreCull()
    {
    	
    }
}
