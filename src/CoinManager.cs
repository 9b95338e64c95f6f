/*
 * Holds the player's coin total, shows it in a Text and saves it to PlayerPrefs. The Coin setter
 * keeps the display in step, and Save must be called to persist changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour {

	public const string keyCoin = "key_coin";
	private const string keyBoughtCoin = "key_bought_coin";

	private const int defaultCoin = 20;

	public Text coinText;

	private int coin;

	void Awake() {
		if (!PlayerPrefs.HasKey (keyCoin)) {
			// On the first run, purchased coins are added to the 20 starting coins.
			coin = PlayerPrefs.GetInt (keyBoughtCoin, 0) + defaultCoin;
		} else {
			coin = PlayerPrefs.GetInt (keyCoin);
		}
	}

	void Start() {
		RefreshCoinText ();
	}

	private void RefreshCoinText() {
		coinText.text = coin.ToString ();
	}

	public void SaveBoughtCoin(int qty) {
		// Purchases are recorded both in the bought-coin total and in the saved balance.
		PlayerPrefs.SetInt (keyBoughtCoin, PlayerPrefs.GetInt (keyBoughtCoin, 0) + qty);
		PlayerPrefs.SetInt (keyCoin, PlayerPrefs.GetInt (keyCoin, defaultCoin) + qty);
		Coin += qty;
	}

	public int Coin
	{
		get 
		{ 
			return coin; 
		}
		set
		{
			// Negative results are clamped to 0, so overspending leaves 0 coins.
			coin = value < 0 ? 0 : value;
			RefreshCoinText ();
		}
	}

	public void Save() {
		PlayerPrefs.SetInt (keyCoin, coin);
	}
  
}
