/*
 * Tracks how many healing items the player holds, starting from a PlayerPrefs value (default 1),
 * and shows the count in the HUD. Using one spends an item, adds 40 HP through HPManager and
 * notifies the hero, while Save must be called to persist the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class HPItemController : MonoBehaviour
{
	public const string keyHPItem = "key_hp_item";

	private const int defaultHpItem = 1;
	private const int hpPerItem = 40;

	public GameObject hpQty;
	public Text hpQtyText;

	private HPManager hpManager;
	private int hpItem;
	private HeroController heroController;

	void Awake ()
	{
		hpItem = PlayerPrefs.GetInt (keyHPItem, defaultHpItem);
		hpManager = GameObject.Find ("Canvas/HUDPanel/HP").GetComponent<HPManager>();
	}

	void Start() {
		RefreshHPItem ();
		heroController = GameObject.FindGameObjectWithTag ("Player").GetComponent<HeroController>();
	}

	public void Save() {
		PlayerPrefs.SetInt (keyHPItem, hpItem);
	}

	private void RefreshHPItem() {
		hpQtyText.text = hpItem.ToString ();
		// The quantity badge is hidden when the count reaches zero.
		hpQty.SetActive (hpItem > 0);
	}

	public int HPItem {
		get {
			return hpItem;
		}
		set {
			hpItem = value;
			RefreshHPItem ();
		}
	}

	public void OnClickHPItemButton() {
		if (HPItem > 0) {
			HPItem--;
			hpManager.HP += hpPerItem;
			heroController.PowerHp ();
		}
	}
}
