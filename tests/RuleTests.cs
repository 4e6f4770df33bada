using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, with the branches and error paths where faults would hide.
/// </summary>
public class RuleTests
{
	private static Game Playing()
	{
		Game game = new Game();
		ObstacleManager.Instance.Generation = false;
		game.StartRun();
		game.Do("wait 3");
		return game;
	}

	[Fact]
	public void Max_hits_take_the_last_heart_first_and_bonus_icons_keep_their_slots()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = Playing();
		Bonus first = game.PutOnMax("Heart").GetComponent<Bonus>();
		Bonus second = game.PutOnMax("Heart").GetComponent<Bonus>();
		Assert.Equal(new float[] { 50, 150 }, new float[] { first.XOffset, second.XOffset });
		game.PutOnMax("Obstacle2");
		game.Do("wait 0.6");
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		game.PutOnMax("Obstacle2");
		game.Do("wait 0.6");
		Assert.False(first.gameObject.activeSelf);
		Assert.True(GameManager.Instance.GamePlaying);

		// A bonus already held takes its slot over; the others line up after it.
		Bonus coins = game.PutOnMax("CoinsTimesTwo").GetComponent<Bonus>();
		Bonus distance = game.PutOnMax("DistanceTimesTwo").GetComponent<Bonus>();
		Bonus coinsAgain = game.PutOnMax("CoinsTimesTwo").GetComponent<Bonus>();
		Bonus obstacles = game.PutOnMax("ObstacleBonus").GetComponent<Bonus>();
		Assert.Equal(new float[] { 50, 150, 50, 250 }, new float[] { coins.XOffset, distance.XOffset, coinsAgain.XOffset, obstacles.XOffset });
		game.Do("wait 0.3");
		Assert.False(coins.gameObject.activeSelf);

		// As the bonuses before it end, the last icon slides to the second slot, then the first.
		float label = ScoreLabelSingleton.Instance.Label.transform.position.x;
		List<float> targets = new List<float>();
		for (int frame = 0; frame < 300; frame++)
		{
			float target = obstacles.GetComponent<TweenPosition>().to.x;
			if (targets.Count == 0 || targets[targets.Count - 1] != target) targets.Add(target);
			game.Session.Wait(Session.FrameTime);
		}
		Assert.Equal(new float[] { label - 250, label - 150, label - 50 }, targets);
	}
}
