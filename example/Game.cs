// The host's part: starts the game, runs its frames, plays a player's commands and prints what the player sees.
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands. Start stores the server address that the scene build reads,
/// loads scene 0 with GameScene.Build and runs one frame. Run splits a command into a verb, an
/// object path and the rest, and fires the matching button, pointer, input-field or touch action.
/// It then advances frames through Wait and returns Show's snapshot of the live scene: active
/// Canvas panels, non-empty texts, buttons by hierarchy path, HP and MP bar widths, and hero and
/// enemy positions. FreePort supplies a loopback port for the server.
/// </summary>
public static class Game
{
	public static void Start(string parseUrl)
	{
		// Must be set before EngineHost.Start, because the build reads it once to fill
		// EmailSubscriber.serverUrl.
		GameScene.parseUrl = parseUrl;
		EngineHost.Start(GameScene.Build);
		Wait(0);
	}

	public static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// Port 0 lets the system pick a free port, and stopping the listener releases it for the
		// server.
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	// Frames of 1/60 s; at least one.
	public static void Wait(float seconds)
	{
		// 0.5 s gives 30 frames; 0.004 s rounds to 0 and still runs one.
		for (int i = 0; i < System.Math.Max(1, (int)System.Math.Round(seconds * 60)); i++)
			EngineHost.RunFrame(1 / 60f);
	}

	public static string Run(string line)
	{
		// At most three parts, so "type Path hello world" keeps "hello world" whole in words[2].
		string[] words = line.Trim().Split(' ', 3);
		string path = words.Length > 1 ? words[1] : string.Empty;
		float seconds = 0;
		switch (words[0])
		{
			case "click":
				Button button = GameObject.Find(path)?.GetComponent<Button>();
				if (button == null)
					return "no button at " + path;
				// A non-interactable button is skipped silently; frames still run and the snapshot
				// is returned.
				if (button.interactable)
					button.onClick.Invoke();
				break;
			case "press":
			case "release":
				EventTrigger control = GameObject.Find(path)?.GetComponent<EventTrigger>();
				if (control == null)
					return "no control button at " + path;
				(words[0] == "press" ? control.onPointerDown : control.onPointerUp).Invoke();
				break;
			case "touch":
				EngineHost.Touch(Number(words, 1), Number(words, 2));
				break;
			case "lift":
				EngineHost.Lift();
				break;
			case "type":
				InputField field = GameObject.Find(path)?.GetComponent<InputField>();
				if (field == null)
					return "no input field at " + path;
				field.text = words.Length > 2 ? words[2] : string.Empty;
				break;
			case "wait":
				// Only wait sets a duration; every other command runs a single frame.
				seconds = Number(words, 1);
				break;
			default:
				return "unknown command: " + line;
		}
		Wait(seconds);
		return Show();
	}

	private static float Number(string[] words, int i) =>
		i < words.Length && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;

	public static string Show()
	{
		var s = new StringBuilder();
		Transform canvas = GameObject.Find("Canvas").transform;
		s.AppendLine("panels: " + string.Join(", ", Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name)));
		foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.text != string.Empty))
			s.AppendLine(text.gameObject.name + ": " + text.text.Replace("\n", " "));
		s.AppendLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Select(b => Path(b.transform) + (b.interactable ? "" : "(off)"))
			.Concat(Object.FindObjectsOfType<EventTrigger>().Select(c => Path(c.transform)))));
		foreach (HPManager hp in Object.FindObjectsOfType<HPManager>())
			s.AppendLine("HP bar: " + hp.hpProgress.sizeDelta.x.ToString(CultureInfo.InvariantCulture));
		foreach (MPManager mp in Object.FindObjectsOfType<MPManager>())
			s.AppendLine("MP bar: " + mp.mpProgress.sizeDelta.x.ToString(CultureInfo.InvariantCulture));
		GameObject hero = GameObject.FindGameObjectWithTag("Player");
		Animator animator = hero.GetComponent<Animator>();
		s.AppendLine("hero: " + Where(hero) + (animator.GetBool("Hidden") ? " Hidden" : "") + (animator.GetBool("Climb") ? " Climb" : "") + " Weapon " + hero.GetComponent<HeroController>().Weapon);
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
			s.AppendLine("enemy: " + Where(enemy));
		return s.ToString().TrimEnd();
	}

	private static string Where(GameObject go) =>
		string.Format(CultureInfo.InvariantCulture, "x {0:0.00} y {1:0.00}", go.transform.position.x, go.transform.position.y);

	/// <summary>
	/// Gives paths such as "Canvas/PausePanel/Home", the form that click and press accept, and the
	/// only way to tell same-named buttons apart.
	/// </summary>
	private static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
}
