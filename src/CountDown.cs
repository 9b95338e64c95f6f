/*
 * Shows how many days remain in a seven-day window after a fixed date.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
	private Text countDownText;

	void Awake()
	{
		countDownText = GetComponent<Text>();
	}

	void Start()
	{
		DateTime targetTime = new DateTime(2017, 3, 3);
		// Goes negative once more than seven days have passed.
		int remainDays = 7 - DateTime.Now.Subtract(targetTime).Days;
		countDownText.text = "Remaining: " + remainDays + " days";
	}
}
