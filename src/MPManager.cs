/*
 * Keeps MP clamped to 0–100, reads it from PlayerPrefs in Awake, shows it as a bar's width and
 * stores it only when Save is called.
 */
using UnityEngine;

public class MPManager : MonoBehaviour
{
	public const string keyMP = "key_mp";
	public const int maxMP = 100;
	
	public RectTransform mpProgress;

	private float maxWidth;
	private int mp;

	void Awake ()
	{
		maxWidth = mpProgress.sizeDelta.x;
		mp = PlayerPrefs.GetInt (keyMP, maxMP);
	}

	void Start() {
		RefreshMPProgress ();
	}

	private void RefreshMPProgress() {
		// Width scales with mp, so 80 of 100 on a 200-wide bar gives 160.
		mpProgress.sizeDelta = new Vector2 ((float)mp / maxMP * maxWidth, mpProgress.sizeDelta.y);
	}

	public int MP {
		get {
			return mp;
		}
		set {
			mp = value > maxMP ? maxMP : value < 0 ? 0 : value;
			RefreshMPProgress ();
		}
	}

	public void Save ()
	{
		PlayerPrefs.SetInt (keyMP, mp);
	}
}
