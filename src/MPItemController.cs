/*
 * Tracks the MP item count, loaded on Awake (default 1) and written back only by Save. Each click
 * while the count is above 0 spends one item for 40 MP and refreshes the label, which is hidden at
 * 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MPItemController : MonoBehaviour
{
	public const string keyMPItem = "key_mp_item";

	private const int defaultMpItem = 1;
	private const int mpPerItem = 40;

	public GameObject mpQty;
	public Text mpQtyText;

	private MPManager mpManager;
	private int mpItem;

	void Awake ()
	{
		mpItem = PlayerPrefs.GetInt (keyMPItem, defaultMpItem);
		mpManager = GameObject.Find ("Canvas/HUDPanel/MP").GetComponent<MPManager>();
	}

	void Start() {
		RefreshMPItem ();
	}

	public void Save() {
		PlayerPrefs.SetInt (keyMPItem, mpItem);
	}

	private void RefreshMPItem() {
		mpQtyText.text = mpItem.ToString ();
		mpQty.SetActive (mpItem > 0);
	}

	public int MPItem {
		get {
			return mpItem;
		}
		set {
			mpItem = value;
			RefreshMPItem ();
		}
	}

	public void OnClickMPItemButton() {
		if (MPItem > 0) {
			MPItem--;
			mpManager.MP += mpPerItem;
		}
	}
}
