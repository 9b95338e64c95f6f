/*
 * Places a hit effect on the target, mirrored on x when the target is left of the attacker, and
 * hides it 0.3 s later.
 */
using UnityEngine;

public class EffController : MonoBehaviour {

	public void Enable(Transform target, Transform attacker) {
		transform.position = target.position;
		Vector3 theScale = transform.localScale;
		theScale.x = target.position.x < attacker.position.x ? -1 : 1;
		transform.localScale = theScale;
		gameObject.SetActive (true);
		Invoke ("Disable", 0.3f);
	}

	void Disable() {
		gameObject.SetActive (false);
	}
}
