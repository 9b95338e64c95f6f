/*
 * Stores the current level (default 1) and the highest level whose story has been reached in
 * PlayerPrefs. Setup turns on only that level's root and records it. CompleteLevel saves the HUD
 * values, advances the level and replays.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public const string keyLevelNumber = "level_number";
	public const string keyStoryIndex = "story_index";

	public List<GameObject> levels;

	public int LEVEL_NUMBER {
		get {
			return PlayerPrefs.GetInt (keyLevelNumber, 1);
		}
		set {
			PlayerPrefs.SetInt (keyLevelNumber, value);
		}
	}

	public bool HasStory(int levelNumber) {
		// With index 1 stored, level 2 has a story and level 1 does not.
		return levelNumber > PlayerPrefs.GetInt (keyStoryIndex, 0);
	}

	public void Setup() {
		for (int i = 0; i < levels.Count; i++) {
			levels [i].SetActive (i == LEVEL_NUMBER - 1);
		}
		PlayerPrefs.SetInt (keyStoryIndex, LEVEL_NUMBER);
	}

	public void CompleteLevel() {
		GameObject.Find ("Canvas/HUDPanel/Coin").GetComponent<CoinManager> ().Save ();
		GameObject.Find ("Canvas/HUDPanel/HP").GetComponent<HPManager> ().Save ();
		GameObject.Find ("Canvas/HUDPanel/MP").GetComponent<MPManager> ().Save ();
		GameObject.Find ("Canvas/HUDPanel/HPItemButton").GetComponent<HPItemController> ().Save ();
		GameObject.Find ("Canvas/HUDPanel/MPItemButton").GetComponent<MPItemController> ().Save ();
		LEVEL_NUMBER++;
		GameManager.instance.Replay ();
	}
}
