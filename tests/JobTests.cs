using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each of the game's jobs, played through host/'s scene as a player plays it.
/// </summary>
public class JobTests
{
	[Fact]
	public void Title_max_walks_jumps_and_starts_over_and_an_interstitial_shows()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		Assert.Equal("[Intro] AppGratisLabel=\"Free app of the day\"", game.Session.Status());
		Transform max = Max.Instance.transform;

		int walkedFrames = 0, airborneFrames = 0, startsOver = 0;
		for (int frame = 0; frame < 1500; frame++)
		{
			Vector3 before = max.localPosition;
			game.Session.Wait(Session.FrameTime);
			Vector3 after = max.localPosition;
			if (after.x - before.x == 15) walkedFrames++;
			if (after.y > Scene.FloorLevel) airborneFrames++;
			if (after.x < before.x)
			{
				Assert.True(before.x + 15 > 1280 * 2 * 1.5f);
				Assert.Equal(-1400, after.x);
				startsOver++;
			}
			if (frame == 20) Assert.DoesNotContain("interstitial", game.Printed.ToString());
			if (frame == 25) Assert.Contains("[Chartboost] showing an interstitial", game.Printed.ToString());
		}
		Assert.True(walkedFrames > 300 && airborneFrames > 0 && startsOver >= 1, walkedFrames + " " + airborneFrames + " " + startsOver);
	}
}
