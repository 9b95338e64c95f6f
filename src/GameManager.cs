/*
 * Holds the game's current state in a static instance and moves it between start, playing, pause
 * and game over, showing the matching panel for each. Awake must run before the other methods,
 * since it fetches the ads, panel, sound and level managers they use. Replay survives a scene
 * reload through a PlayerPrefs flag: Replay sets the flag and reloads the scene, and the next
 * Start clears it and begins play at once instead of waiting in the start state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{

	private enum States {Start, Playing, Pause, GameOver};
	public static GameManager instance = null;

	private States gameState;
	private AdsManager adsMngr;
	private PanelManager panelMngr;
	private SoundManager soundMngr;
	private LevelManager levelManager;

	private bool isReplay;
	
	/// <summary>
	/// Stored as 1 or 0 in PlayerPrefs so the value outlives the scene reload done in LoadScene.
	/// </summary>
	public bool IsReplay {
		get {
			return PlayerPrefs.GetInt ("is_replay", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("is_replay", value ? 1 : 0);
		}
	}

	void Awake ()
	{
		// Use this line to limit the frame rate (and save battery life) on mobile devices
		// Since the update rate defaults to the screen's refresh rate (usually 60Hz)
		Application.targetFrameRate = 60;

		instance = this;
		gameState = States.Start;

		// Read once here; Start acts on this copy after clearing the stored flag.
		isReplay = IsReplay;

		adsMngr = GameObject.Find ("Ads").GetComponent<AdsManager> ();
		panelMngr = GetComponent<PanelManager> ();
		soundMngr = GetComponent<SoundManager> ();
		levelManager = GameObject.Find ("LevelManager").GetComponent<LevelManager> ();
	}

	void Start ()
	{
		if (isReplay) {
			IsReplay = false;
			StartGame ();
		}
	}

	public void StartGame ()
	{
		gameState = States.Playing;

		if (levelManager.HasStory (levelManager.LEVEL_NUMBER)) {
			panelMngr.ShowStory1Panel ();
		} else {
			panelMngr.ShowHUDPanel ();
		}

		levelManager.Setup ();
	}

	public void Pause ()
	{
		gameState = States.Pause;
		panelMngr.ShowPausePanel ();
	}

	/// <summary>
	/// Changes only the state and shows no panel.
	/// </summary>
	public void Resume ()
	{
		gameState = States.Playing;
	}

	public void GameOver ()
	{
		gameState = States.GameOver;
		panelMngr.ShowGameOverPanel ();
		adsMngr.ShowInterstitialAdDelayed ();
	}

	public void Restart ()
	{
		gameState = States.Start;
		LoadScene ();
	}

	public void Replay ()
	{
		gameState = States.Start;
		IsReplay = true;
		panelMngr.CloseAllPanel ();
		LoadScene ();
	}

	private void LoadScene ()
	{
		// Reloads the active scene by its build index, so every object in it starts fresh.
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		GC.Collect ();
	}
	
	public bool IsStart ()
	{
		return gameState == States.Start;
	}
	
	public bool IsPlaying ()
	{
		return gameState == States.Playing;
	}
	
	public bool IsPause ()
	{
		return gameState == States.Pause;
	}
	
	public bool IsGameOver ()
	{
		return gameState == States.GameOver;
	}

	public SoundManager SoundMngr {
		get {
			return soundMngr;
		}
	}

	public PanelManager PanelMngr {
		get {
			return panelMngr;
		}
	}
}
