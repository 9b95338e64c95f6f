/*
 * Hides or shows the joystick and item buttons whenever this object is enabled, depending on
 * whether the current level is past the last defined level.
 */
using UnityEngine;

public class ComingSoonChecker : MonoBehaviour {

	public GameObject joyStick;
	public GameObject hpItemButton;
	public GameObject mpItemButton;

	private LevelManager levelManager;

	void Awake() {
		levelManager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();
	}

	void OnEnable () {

		// A level number at or beyond the count of levels means no playable level is left.
		if (levelManager.LEVEL_NUMBER >= levelManager.levels.Count) {
			joyStick.SetActive (false);
			hpItemButton.SetActive (false);
			mpItemButton.SetActive (false);
		} else {
			joyStick.SetActive (true);
			hpItemButton.SetActive (true);
			mpItemButton.SetActive (true);
		}
	}

}
