/*
 * Each time it is enabled, makes its button interactable only while AdsManager reports that ads
 * are not removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsChecker : MonoBehaviour
{
	void OnEnable ()
	{
		CheckRemoveAds ();
	}

	public void CheckRemoveAds ()
	{
		GetComponent<Button> ().interactable = !GameObject.Find ("Ads").GetComponent<AdsManager> ().IsAdsRemoved ();
	}
}
