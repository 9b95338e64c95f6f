/*
 * Refills the HP and MP bars to their maximums at start, after finding both managers by fixed
 * hierarchy paths in Awake.
 */
using UnityEngine;

public class HPMPFiller : MonoBehaviour
{
	private HPManager hpManager;
	private MPManager mpManager;

	void Awake ()
	{
		hpManager = GameObject.Find ("Canvas/HUDPanel/HP").GetComponent<HPManager>();
		mpManager = GameObject.Find ("Canvas/HUDPanel/MP").GetComponent<MPManager>();
	}

	void Start() {
		hpManager.HP = HPManager.maxHP;
		mpManager.MP = MPManager.maxMP;
	}

}
