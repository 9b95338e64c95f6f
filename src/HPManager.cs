/*
 * Holds player HP, loaded from PlayerPrefs and written back by Save, and shows it as a bar scaled
 * against the bar's initial width.
 */
using UnityEngine;

public class HPManager : MonoBehaviour
{
	public const string keyHP = "key_hp";
	public const int maxHP = 100;
	public const int levelMinHP = 20;
	
	public RectTransform hpProgress;

	private float maxWidth;
	private int hp;

	void Awake ()
	{
		maxWidth = hpProgress.sizeDelta.x;
		hp = PlayerPrefs.GetInt (keyHP, maxHP);
		// On load, a stored value below levelMinHP is raised to it; the setter only clamps to the
		// range 0 to maxHP.
		if (hp < levelMinHP) {
			hp = levelMinHP;
		}
	}

	void Start() {
		RefreshHPProgress ();
	}

	private void RefreshHPProgress() {
		// For example, hp 50 with a starting width of 200 gives a bar 100 wide.
		hpProgress.sizeDelta = new Vector2 ((float)hp / maxHP * maxWidth, hpProgress.sizeDelta.y);
	}

	public int HP {
		get {
			return hp;
		}
		set {
			hp = value > maxHP ? maxHP : value < 0 ? 0 : value;
			RefreshHPProgress ();
		}
	}

	public void Save ()
	{
		PlayerPrefs.SetInt (keyHP, hp);
	}
}
