/*
 * Only holds the remove-ads product identifier as a constant; nothing else is defined here.
 */
using UnityEngine;

public class Purchaser : MonoBehaviour
{
	public const string productIDRemoveAds = "remove_ads";
}
