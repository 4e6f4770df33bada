using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One game as host/ runs it, with a save folder of its own and what the game prints kept.
/// </summary>
public class Game
{
	public readonly Session Session;
	public readonly StringWriter Printed = new StringWriter();

	public Game(int seed = 1, string saveFolder = null)
	{
		Console.SetOut(Printed);
		Session = new Session(seed, saveFolder ?? NewSaveFolder());
	}

	public static string NewSaveFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
	}

	/// <summary>
	/// Runs the commands and returns the screen's state after the last one.
	/// </summary>
	public string Do(params string[] commands)
	{
		string status = "";
		foreach (string command in commands)
		{
			status = Session.Run(command);
		}
		return status;
	}

	/// <summary>
	/// From the title to a run that has started, as a first-time player does it.
	/// </summary>
	public string StartRun()
	{
		Assert.Contains("[TapToPlay]", Do("click Play", "wait 1"));
		return Do("click TapToPlay", "click TapToPlay");
	}

	/// <summary>
	/// Puts a pool item where Max is, as ObstacleManager spawns it, and runs one frame.
	/// </summary>
	public Transform PutOnMax(string name)
	{
		Transform item = JMHelper.SpawnFromPool("Pool", name);
		item.position = Max.Instance.transform.position;
		Session.Wait(Session.FrameTime);
		return item;
	}

	/// <summary>
	/// How many times the game has printed the text.
	/// </summary>
	public int Times(string text)
	{
		return Printed.ToString().Split(text).Length - 1;
	}

	public static int Number(string status, string label)
	{
		int start = status.IndexOf(label + "=\"") + label.Length + 2;
		return int.Parse(status.Substring(start, status.IndexOf('"', start) - start));
	}
}
