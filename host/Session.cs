using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Does the engine's part for one game: builds the scene, runs frames of game time and carries
/// out the player's commands.
/// </summary>
public class Session
{
	public const float FrameTime = 1f / 60f;

	public readonly Scene Scene;

	public Session(int seed, string saveFolder)
	{
		UnityEngine.Random.InitState(seed);
		Screen.SetResolution(1280, 720, true);
		Application.persistentDataPath = saveFolder;
		Scene = Scene.Build();
		// The first frame, as the loaded scene shows it before the player can act.
		Engine.Step(FrameTime);
	}

	/// <summary>
	/// Carries out one command and answers with what it says, then the screen's state.
	/// </summary>
	public string Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said = "";
		if (words.Length == 2 && words[0] == "wait")
		{
			Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
		}
		else if (words.Length == 1 && words[0] == "tap")
		{
			Tap(Screen.width / 2f, Screen.height / 2f);
		}
		else if (words.Length == 3 && words[0] == "tap")
		{
			Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		}
		else if (words.Length == 2 && words[0] == "click")
		{
			said = Click(words[1]);
		}
		else if (words.Length == 1 && words[0] == "background")
		{
			Background();
		}
		else
		{
			said = "unknown command: " + command + " (wait S, tap [X Y], click NAME, background, quit)";
		}
		return said == "" ? Status() : said + "\n" + Status();
	}

	public void Wait(float seconds)
	{
		for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; frame--)
		{
			Engine.Step(FrameTime);
		}
	}

	// A press of the screen for one frame, at a point counted in pixels from the bottom left.
	public void Tap(float x, float y)
	{
		Engine.Press(x, y);
		Engine.Step(FrameTime);
	}

	// As the interface delivers it: the click reaches an active object whose collider is on.
	public string Click(string name)
	{
		GameObject button = GameObject.Find(name);
		Collider collider = button == null ? null : button.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			return name + " is not clickable";
		}
		button.SendMessage("OnClick");
		Engine.Step(FrameTime);
		return "";
	}

	// The player leaves the game and comes back; no frame runs while it is away.
	public void Background()
	{
		Scene.SendToAll("OnApplicationPause", true);
		Scene.SendToAll("OnApplicationPause", false);
	}

	/// <summary>
	/// The panels shown, then every visible label with its text.
	/// </summary>
	public string Status()
	{
		List<string> parts = new List<string>();
		foreach (GameObject panel in Scene.Panels)
		{
			if (panel.activeInHierarchy)
			{
				parts.Add("[" + panel.name + "]");
			}
		}
		foreach (UILabel label in Scene.Labels)
		{
			if (label && label.gameObject.activeInHierarchy && label.alpha > 0.01f && label.text != "")
			{
				parts.Add(label.gameObject.name + "=\"" + label.text + "\"");
			}
		}
		return string.Join(" ", parts);
	}
}
