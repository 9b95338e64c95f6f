/*
 * Switches the Canvas panels: every Show call first turns off all five panels, then turns one on.
 * Pause freezes time with timeScale 0, and the HUD restores it to 1. The story view shows the HUD
 * plus the story panel and starts dialogue number level − 1, passing ShowHUDPanel as its callback.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
	public GameObject homePanel;
	public GameObject story1Panel;
	public GameObject hudPanel;
	public GameObject pausePanel;
	public GameObject gameOverPanel;

	public void ShowStory1Panel ()
	{
		ShowPanel (hudPanel);
		story1Panel.SetActive (true);
		DialogueManager.instance.ShowDialogue (GameObject.Find ("LevelManager").GetComponent<LevelManager> ().LEVEL_NUMBER - 1, ShowHUDPanel);
	}

	public void ShowHUDPanel ()
	{
		ShowPanel (hudPanel);
		Time.timeScale = 1;
	}

	public void ShowPausePanel ()
	{
		ShowPanel (pausePanel);
		Time.timeScale = 0;
	}

	public void ShowGameOverPanel ()
	{
		ShowPanel (gameOverPanel);
	}

	public void CloseAllPanel ()
	{
		homePanel.SetActive (false);
		story1Panel.SetActive (false);
		hudPanel.SetActive (false);
		pausePanel.SetActive (false);
		gameOverPanel.SetActive (false);
	}

	private void ShowPanel (GameObject panel)
	{
		CloseAllPanel ();
		panel.SetActive (true);
	}
}
