/*
 * Runs paused-game overlays: scripted hero-and-dog conversations and item-pickup notices.
 * ShowDialogue and ShowNotify set Time.timeScale to 0 and enable the shared background and bottom
 * bar. Each OK click either advances the conversation or closes the notice. EndDialogue restores
 * time scale 1, hides the panels and runs the callback stored when a conversation opened.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; callers must not use it earlier.
	/// </summary>
	public static DialogueManager instance = null;

	public GameObject bg;
	public GameObject bottomBar;
	public GameObject skipButton;

	public GameObject dialogueContent;
	public GameObject heroCharacter;
	public Text heroText;
	public GameObject dogCharacter;
	public Text dogText;

	public GameObject notifyContent;
	public Text notifyText;
	public GameObject hpImage;
	public GameObject mpImage;
	public GameObject coinImage;
	public GameObject weapon1Image;
	public GameObject weapon2Image;

	public enum NotifyType {hp, mp, coin, weapon1, weapon2};

	/// <summary>
	/// These three indexes point at the next line to show, not the one on screen.
	/// </summary>
	private int dialogueIndex;
	private int characterIndex;
	private int msgIndex;
	private Action callback;

	/// <summary>
	/// Outer entries are conversations chosen by the index given to ShowDialogue (0 to 5). Each
	/// Dialogue is one speaker turn, and each string is shown for one OK click.
	/// </summary>
	private Dialogue[][] dialogues = new Dialogue[][] {
		new Dialogue[] {
			new Dialogue("hero", new string[] { "Oh!! I forgot my\nweapon. What ever...", "Until I get another\nweapon I will trust in", "my fists.."}),
			new Dialogue("dog", new string[] { "Brother, but keep in\nmind that you will not", "cause severe damage\nto your enemies only", "whit your hands..\nUse guerilla attacks", "when they are dozing\nor incautious.", "Good luck!!"}),
			new Dialogue("hero", new string[] { "All right.. Since\nthere is no enemy", "around,\nI will practice a bit.."}),
		},

		new Dialogue[] {
			new Dialogue("dog", new string[] { "Brother! Can\nyou see that cave?", "If you press the 'up'\nkey in front of it,", "you will enter it.", "if you are inside\nthe cave our enemies", "will not be able to\ndetect you..", "This will be very\nuseful on your", "missions!"}),
		},

		new Dialogue[] {
			new Dialogue("dog", new string[] { "Hmm,, there must\nbe a hidden weapon", "somewhere nearby.."}),
			new Dialogue("hero", new string[] { "Look!\nThere is a box over", "there..\nLet's check it!!"}),
		},

		new Dialogue[] {
			new Dialogue("dog", new string[] { "You have fought bravely so far brother.", "Next adventure is near."}),
			new Dialogue("hero", new string[] { "I will be ready for it.\nPlease wake me up when it is ready."}),
			new Dialogue("dog", new string[] { "Of course brother."}),
		},

		new Dialogue[] {
			new Dialogue("dog", new string[] { "The warriors over\nhere seem quite", "brutal..."}),
		},

		new Dialogue[] {
			new Dialogue("dog", new string[] { "Look!", "Here are Helen's traces...", "She must be kept\nsomewhere around here"}),
			new Dialogue("hero", new string[] { "Helen!! I will come\nand free you!"}),
		}
	};

	void Awake()
	{
		instance = this;
	}

	public void ShowDialogue(int index, Action callback = null)
	{
		this.callback = callback;
		Time.timeScale = 0;
		notifyContent.SetActive (false);
		bg.SetActive(true);
		dialogueContent.SetActive(true);
		bottomBar.SetActive(true);
		skipButton.SetActive(true);
		dialogueIndex = index;
		characterIndex = 0;
		msgIndex = 0;
		ShowNextDialogue();
	}
	
	private void ShowNextDialogue()
	{
		// Past the last turn the overlay closes. For example, conversation 1 has one seven-line
		// turn, so the seventh OK click after opening lands here.
		if (characterIndex >= dialogues[dialogueIndex].Length)
		{
			EndDialogue();
		}
		else
		{
			if (dialogues[dialogueIndex][characterIndex].Character == "hero")
			{
				heroCharacter.SetActive(true);
				heroText.gameObject.SetActive(true);
				
				dogCharacter.SetActive(false);
				dogText.gameObject.SetActive(false);
				ShowDialogueText(heroText);
			}
			else if (dialogues[dialogueIndex][characterIndex].Character == "dog")
			{
				dogCharacter.SetActive(true);
				dogText.gameObject.SetActive(true);
				
				heroCharacter.SetActive(false);
				heroText.gameObject.SetActive(false);
				ShowDialogueText(dogText);
			}
		}
	}

	/// <summary>
	/// After showing the line, msgIndex advances. Past the turn's last line it wraps to 0 and
	/// characterIndex moves to the next speaker, which is checked on the next click.
	/// </summary>
	private void ShowDialogueText(Text currentText)
	{
		currentText.text = dialogues[dialogueIndex][characterIndex].Messages[msgIndex];
		
		msgIndex++;
		if (msgIndex >= dialogues[dialogueIndex][characterIndex].Messages.Length)
		{
			msgIndex = 0;
			characterIndex++;
		}
	}

	public void ShowNotify(NotifyType nType, int qty = 0)
	{
		// Closing a notice runs no callback, and a callback left from an earlier conversation is
		// dropped.
		callback = null;
		Time.timeScale = 0;
		skipButton.SetActive (false);
		hpImage.SetActive(false);
		mpImage.SetActive (false);
		coinImage.SetActive (false);
		weapon1Image.SetActive (false);
		weapon2Image.SetActive (false);
		dialogueContent.SetActive (false);
		bg.SetActive(true);
		notifyContent.SetActive(true);
		bottomBar.SetActive(true);
		notifyText.text = "Get Item";
		if (nType == NotifyType.hp) {
			hpImage.SetActive(true);
		} else if (nType == NotifyType.mp) {
			mpImage.SetActive(true);
		} else if (nType == NotifyType.coin) {
			notifyText.text = qty.ToString();
			coinImage.SetActive(true);
		} else if (nType == NotifyType.weapon1) {
			weapon1Image.SetActive(true);
		} else if (nType == NotifyType.weapon2) {
			weapon2Image.SetActive(true);
		}
	}
	
	public void OnClickOkButton()
	{
		// ShowNotify hides the dialogue panel, so its state tells conversation mode from notice
		// mode; a notice closes on one click.
		if (dialogueContent.activeSelf) {
			ShowNextDialogue ();
		} else {
			EndDialogue();
		}
	}

	public void OnClickSkipButton()
	{
		EndDialogue();
	}
	
	/// <summary>
	/// Shared exit for the last line, Skip and a closed notice; the callback runs after time scale
	/// is restored.
	/// </summary>
	private void EndDialogue()
	{
		Time.timeScale = 1;
		bg.SetActive(false);
		dialogueContent.SetActive(false);
		notifyContent.SetActive (false);
		bottomBar.SetActive(false);

		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Pairs a speaker name, matched against "hero" or "dog", with that turn's lines. Any other
	/// name shows nothing and leaves the indexes where they are.
	/// </summary>
	private class Dialogue
	{
		private string character;
		private string[] messages;

		public Dialogue(string characterName, string[] msgs)
		{
			character = characterName;
			messages = msgs;
		}

		public string Character { get { return character; } }
		public string[] Messages { get { return messages; } }
	}
}
