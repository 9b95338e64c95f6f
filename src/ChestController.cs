/*
 * Opens a chest and hands out its reward, which is a weapon, an HP item, an MP item or coins. The
 * reward is picked at random for an unnamed chest and by chestName otherwise. Item counts and
 * coins go to HUD components found by scene path, and each reward shows a notification through
 * DialogueManager.
 */
using UnityEngine;

public class ChestController : MonoBehaviour {

	/// <summary>
	/// Leave empty for a random reward; any value not matched below gives coins.
	/// </summary>
	public string chestName;

	private const string weapon1 = "weapon1";
	private const string weapon2 = "weapon2";
	private const string weapon3 = "weapon3";
	private const string hp = "hp";
	private const string mp = "mp";

	public void Open() {
		GetComponent<Animator>().SetBool("Open", true);
		// Disabling the collider keeps the chest from being triggered again after it opens.
		GetComponent<BoxCollider2D>().enabled = false;

		if (chestName == string.Empty) {
			// Range(0,4) returns 0 to 3, so 1 gives MP, 2 gives HP, and 0 or 3 fall to default for
			// coins, which gives coins half the time.
			switch (Random.Range(0,4)) {
			case 1:
				MPItemController mpItemController = GameObject.Find("Canvas/HUDPanel/MPItemButton").GetComponent<MPItemController> ();
				mpItemController.MPItem++;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.mp);				
				break;
			case 2:
				HPItemController hpItemController = GameObject.Find("Canvas/HUDPanel/HPItemButton").GetComponent<HPItemController> ();
				hpItemController.HPItem++;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.hp);
				break;
			default:
				CoinManager coinManager = GameObject.Find ("Canvas/HUDPanel/Coin").GetComponent<CoinManager> ();
				int coin = GetCoin ();
				coinManager.Coin += coin;
				DialogueManager.instance.ShowNotify (DialogueManager.NotifyType.coin, coin);
				break;
			}
		} else {
			switch (chestName) {
			case weapon1:
				// The hero is located by its "Player" tag, and the weapon number is set directly
				// on its HeroController.
				GameObject.FindGameObjectWithTag ("Player").GetComponent<HeroController> ().Weapon = 1;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.weapon1);
				break;
			case weapon2:
				GameObject.FindGameObjectWithTag ("Player").GetComponent<HeroController> ().Weapon = 2;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.weapon2);
				break;
			case weapon3:
				GameObject.FindGameObjectWithTag ("Player").GetComponent<HeroController> ().Weapon = 3;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.weapon1);
				break;
			case mp:
				MPItemController mpItemController = GameObject.Find("Canvas/HUDPanel/MPItemButton").GetComponent<MPItemController> ();
				mpItemController.MPItem++;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.mp);	
				break;
			case hp:
				HPItemController hpItemController = GameObject.Find("Canvas/HUDPanel/HPItemButton").GetComponent<HPItemController> ();
				hpItemController.HPItem++;
				DialogueManager.instance.ShowNotify(DialogueManager.NotifyType.hp);	
				break;
			default:
				CoinManager coinManager = GameObject.Find ("Canvas/HUDPanel/Coin").GetComponent<CoinManager> ();
				int coin = GetCoin ();
				coinManager.Coin += coin;
				DialogueManager.instance.ShowNotify (DialogueManager.NotifyType.coin, coin);
				break;
			}
		}
	}

	private int GetCoin() {
		// Yields an even amount from 20 to 28, for example 3*2+20 = 26.
		return Random.Range (0, 5) * 2 + 20;
	}
}
