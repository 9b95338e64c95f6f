/*
 * Sets up the test classes. One ParseServer on a free port serves every test, each constructor
 * restarts Game against it, and the helpers turn command lists and scene paths into output text
 * and components. Parallel runs are off, since every test drives the same static Game.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene of example/ from a new start, with Random seeded.
public abstract class Play
{
	protected const string Controls = "Canvas/HUDPanel/Controls/";
	protected static readonly ParseServer server = new ParseServer(Game.FreePort());

	protected Play()
	{
		Random.InitState(1);
		Game.Start(server.Url);
	}

	/// <summary>
	/// Runs the commands in order and returns only the last one's output; with no commands it
	/// returns an empty string.
	/// </summary>
	protected static string Do(params string[] commands)
	{
		string seen = string.Empty;
		foreach (string command in commands)
			seen = Game.Run(command);
		return seen;
	}

	protected static string NewGame() => Do("click Canvas/HomePanel/StartGameButton", "click Canvas/DialoguePanel/Bg/SkipButton");

	protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
	protected static GameObject Hero => GameObject.Find("Hero");
	protected static HPManager HP => Get<HPManager>("Canvas/HUDPanel/HP");
	protected static MPManager MP => Get<MPManager>("Canvas/HUDPanel/MP");
	protected static CoinManager Coins => Get<CoinManager>("Canvas/HUDPanel/Coin");

	/// <summary>
	/// Sets the position outright, with z 0 and y 0 unless given.
	/// </summary>
	protected static void Place(string path, float x, float y = 0) => GameObject.Find(path).transform.position = new Vector3(x, y, 0);
}
