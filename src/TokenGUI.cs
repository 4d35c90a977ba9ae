/*
 * Holds static token counters shared with Token. Each Start counts the "Token"-tagged objects in
 * the scene, adds that count to the running maxTotalTokens and resets the per-level tokens.
 */
using UnityEngine;

public class TokenGUI : MonoBehaviour {
		public static int tokens;
		private static int maxTokens;
		public static int totalTokens;
		public static int maxTotalTokens;
	void Start() {
		maxTokens = GameObject.FindGameObjectsWithTag("Token").Length;		
		maxTotalTokens += maxTokens;
		tokens = 0;
	}
	public static int Percent() {
		// A level with no tokens counts as 100 percent.
		if (maxTokens == 0) {
			return 100;		
		}
		// The int cast truncates, so 2 of 3 tokens gives 66 and 3 of 4 gives 75.
		return (int)(((float) tokens/ (float) maxTokens) * 100);	
	}
	public static int FinalPercent() {
		if (maxTotalTokens == 0) {
			return 100;		
		}
		return (int)(((float) totalTokens/ (float) maxTotalTokens) * 100);	
	}
	// Update is called once per frame
	void Update () {
		guiText.text = totalTokens.ToString();
	
	}
}
