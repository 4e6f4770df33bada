/*
 * Runs xUnit checks against a scripted Game driven by "wait" and "click" commands, covering heart
 * loss and bonus icon slots, which ad network AdCore picks, when AdTimeManager allows an
 * interstitial, how far apart ObstacleManager spawns bonuses, and how an obstacle bonus turns
 * obstacles into coins. Each test returns at once when Isolated.InOwnProcess(this) is true. Ad
 * availability flags and singletons such as ObstacleManager.Instance are static, so each test sets
 * them before creating its Game.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules that play rests on, with the branches and error paths where faults would hide.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Starts a run with random obstacles switched off and lets 3 seconds pass, so only objects a
	/// test places itself can reach Max.
	/// </summary>
	private static Game Playing()
	{
		Game game = new Game();
		// Set before StartRun so that no generated obstacle spawns during the run.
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
		// Icons fill slots 100 apart: the first heart sits at offset 50, the second at 150.
		Assert.Equal(new float[] { 50, 150 }, new float[] { first.XOffset, second.XOffset });
		game.PutOnMax("Obstacle2");
		game.Do("wait 0.6");
		Assert.True(first.gameObject.activeSelf);
		// The first hit removes the heart in the last slot (offset 150) and leaves the one at 50.
		Assert.False(second.gameObject.activeSelf);
		game.PutOnMax("Obstacle2");
		game.Do("wait 0.6");
		Assert.False(first.gameObject.activeSelf);
		// Two hits with two hearts held take both hearts, and the run goes on.
		Assert.True(GameManager.Instance.GamePlaying);

		// A bonus already held takes its slot over; the others line up after it.
		Bonus coins = game.PutOnMax("CoinsTimesTwo").GetComponent<Bonus>();
		Bonus distance = game.PutOnMax("DistanceTimesTwo").GetComponent<Bonus>();
		Bonus coinsAgain = game.PutOnMax("CoinsTimesTwo").GetComponent<Bonus>();
		Bonus obstacles = game.PutOnMax("ObstacleBonus").GetComponent<Bonus>();
		// The second CoinsTimesTwo reuses slot 50, so ObstacleBonus lines up at 250, after
		// DistanceTimesTwo at 150.
		Assert.Equal(new float[] { 50, 150, 50, 250 }, new float[] { coins.XOffset, distance.XOffset, coinsAgain.XOffset, obstacles.XOffset });
		game.Do("wait 0.3");
		// The older coins icon is gone by now, replaced by coinsAgain in the same slot.
		Assert.False(coins.gameObject.activeSelf);

		// As the bonuses before it end, the last icon slides to the second slot, then the first.
		float label = ScoreLabelSingleton.Instance.Label.transform.position.x;
		List<float> targets = new List<float>();
		// Samples the tween's target x on each of 300 frames and keeps a value only when it
		// differs from the last one kept.
		for (int frame = 0; frame < 300; frame++)
		{
			float target = obstacles.GetComponent<TweenPosition>().to.x;
			if (targets.Count == 0 || targets[targets.Count - 1] != target) targets.Add(target);
			game.Session.Wait(Session.FrameTime);
		}
		Assert.Equal(new float[] { label - 250, label - 150, label - 50 }, targets);
	}

	[Fact]
	public void AdCore_takes_the_best_network_that_reported_and_waits_20_seconds_for_the_first()
	{
		if (Isolated.InOwnProcess(this)) return;
		// Set before the Game is created so AdCore sees these networks as empty from launch.
		Chartboost.HasAd = false;
		AdColony.HasAd = false;
		Game game = new Game();
		// FetchAndShow asked at 0.4 s; only Unity Ads, the second network, has an interstitial.
		game.Do("wait 20");
		// At 20 seconds no Unity Ads interstitial has appeared yet.
		Assert.Equal(0, game.Times("[Unity Ads] showing an ad in zone pictureZone"));
		// Chartboost has ads again before the wait ends: the ad shown fetches the next, one ad at a time.
		Chartboost.HasAd = true;
		game.Do("wait 1");
		Assert.Equal(1, game.Times("[Unity Ads] showing an ad in zone pictureZone"));
		// Chartboost has ads again here, yet the interstitial shown is still the one from Unity
		// Ads.
		Assert.Equal(0, game.Times("[Chartboost] showing an interstitial"));
		Assert.True(AdCore.Instance.ShowVideo());
		Assert.Equal(1, game.Times("[Unity Ads] showing an ad in zone default"));

		// Chartboost comes first for both.
		AdCore.Instance.FetchVideo();
		Assert.True(AdCore.Instance.ShowInterstitial());
		Assert.True(AdCore.Instance.ShowVideo());
		Assert.Equal(1, game.Times("[Chartboost] showing an interstitial"));
		Assert.Equal(1, game.Times("[Chartboost] showing a rewarded video"));
	}

	[Fact]
	public void AdCore_with_no_network_shows_nothing_and_no_continue_is_offered()
	{
		if (Isolated.InOwnProcess(this)) return;
		Chartboost.HasAd = false;
		AdColony.HasAd = false;
		Advertisement.HasAd = false;
		Game game = new Game();
		game.StartRun();
		Assert.False(AdCore.Instance.ShowInterstitial());
		Assert.False(AdCore.Instance.ShowVideo());
		// Generation is on, so the run ends by itself within these 30 seconds.
		string over = game.Do("wait 30");
		Assert.StartsWith("[GameOver] GameOverScore", over);
		// With no ad available, Restart is expected at x = -200.
		Assert.Equal(-200, GameObject.Find("Restart").transform.localPosition.x);
		// "showing" matches the log line of any network, so this proves no ad was shown at all.
		Assert.Equal(0, game.Times("showing"));
	}

	[Fact]
	public void AdTimeManager_an_interstitial_shows_after_game_over_once_a_minute_has_passed()
	{
		if (Isolated.InOwnProcess(this)) return;
		// A minute since the launch, less one second.
		Game game = Playing();
		game.Do("wait 55");
		Assert.False(AdTimeManager.TimeToShowAd);
		game.Do("wait 1");
		Assert.True(AdTimeManager.TimeToShowAd);
		game.PutOnMax("Obstacle2");
		// The obstacle put on Max ends the run within 0.2 seconds.
		Assert.StartsWith("[GameOver]", game.Do("wait 0.2"));
		Assert.Equal(1, game.Times("[Chartboost] showing an interstitial"));
		game.Do("wait 0.1");
		// 0.1 seconds later the interstitial count has reached 2.
		Assert.Equal(2, game.Times("[Chartboost] showing an interstitial"));
		Assert.False(AdTimeManager.TimeToShowAd);

		// The minute starts again: the next game over, soon after, shows none.
		game.Do("click Restart", "wait 2");
		game.PutOnMax("Obstacle2");
		Assert.StartsWith("[GameOver]", game.Do("wait 1"));
		Assert.Equal(2, game.Times("[Chartboost] showing an interstitial"));
	}

	[Fact]
	public void ObstacleManager_keeps_bonuses_half_a_second_away_from_other_objects()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.StartRun();
		// With Max's collider off, obstacles cannot end the run during the 150 seconds of
		// simulated play.
		Max.Instance.GetComponent<BoxCollider2D>().enabled = false;
		HashSet<Transform> shown = new HashSet<Transform>();
		List<KeyValuePair<float, string>> spawns = new List<KeyValuePair<float, string>>();
		for (int frame = 0; frame < 60 * 150; frame++)
		{
			game.Session.Wait(Session.FrameTime);
			// Logs each non-coin pool object when it becomes active. Removing deactivated objects
			// from the set lets a reused pool object count again.
			foreach (Transform item in GameObject.Find("Pool").transform)
			{
				if (!item.gameObject.activeSelf) shown.Remove(item);
				else if (shown.Add(item) && !item.gameObject.name.StartsWith("Coin")) spawns.Add(new KeyValuePair<float, string>(Time.time, item.gameObject.name));
			}
		}
		int bonuses = 0;
		// Starts at 1 and stops one short of the end, so every bonus checked has a spawn on each
		// side.
		for (int i = 1; i < spawns.Count - 1; i++)
		{
			if (spawns[i].Value.StartsWith("Heart") || spawns[i].Value.Contains("TimesTwo"))
			{
				bonuses++;
				// The 0.5-second gap is allowed to fall short by one frame.
				Assert.True(spawns[i].Key - spawns[i - 1].Key >= 0.5f - Session.FrameTime, spawns[i - 1] + " then " + spawns[i]);
				Assert.True(spawns[i + 1].Key - spawns[i].Key >= 0.5f - Session.FrameTime, spawns[i] + " then " + spawns[i + 1]);
			}
		}
		// More than 10 bonuses must appear, so the spacing check cannot pass on almost no data.
		Assert.True(bonuses > 10);
	}

	[Fact]
	public void Obstacle_bonus_turns_obstacles_into_coins_that_keep_the_shadows_they_should()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = Playing();
		Transform floor = JMHelper.SpawnFromPool("Pool", "Obstacle2");
		// One obstacle on the floor and one 130 units above it, both at x = 1000.
		floor.localPosition = new Vector3(1000, Scene.FloorLevel);
		Transform top = JMHelper.SpawnFromPool("Pool", "Obstacle");
		top.localPosition = new Vector3(1000, Scene.FloorLevel + 130);
		// A coin over an obstacle has no shadow of its own; a free coin has one.
		Transform over = JMHelper.SpawnFromPool("Pool", "Coin");
		over.localPosition = new Vector3(700, 0);
		over.GetComponent<Bonus>().PositionShadow(Scene.FloorLevel - 70);
		// Marks this coin as having no shadow of its own, like a coin over an obstacle.
		over.GetComponent<CoinShadowCheck>().HasShadow = false;
		Transform free = JMHelper.SpawnFromPool("Pool", "Coin");
		free.localPosition = new Vector3(600, 0);
		free.GetComponent<Bonus>().PositionShadow(Scene.FloorLevel - 70);
		HashSet<Transform> before = new HashSet<Transform>();
		foreach (Transform item in GameObject.Find("Pool").transform) if (item.gameObject.activeSelf) before.Add(item);

		Transform pickedUp = game.PutOnMax("ObstacleBonus");
		game.Session.Wait(Session.FrameTime);
		Assert.True(pickedUp.gameObject.activeSelf);
		Assert.False(floor.gameObject.activeSelf);
		Assert.False(top.gameObject.activeSelf);
		Dictionary<float, float> shadowsByHeight = new Dictionary<float, float>();
		foreach (Transform item in GameObject.Find("Pool").transform)
		{
			// Whatever becomes active apart from the pickup is a coin made from one of the two
			// obstacles.
			if (item.gameObject.activeSelf && !before.Contains(item) && item != pickedUp)
			{
				shadowsByHeight[item.localPosition.y] = item.GetComponent<Bonus>().Shadow.position.y;
			}
		}
		// The coin at floor height gets its shadow at FloorLevel - 70; the coin 130 units higher
		// gets its shadow at y = 1000000.
		Assert.Equal(new Dictionary<float, float> { { Scene.FloorLevel, Scene.FloorLevel - 70 }, { Scene.FloorLevel + 130, 1000000 } }, shadowsByHeight);
		// The coin marked with no shadow ends with its shadow at y = 10000, while the free coin
		// keeps FloorLevel - 70.
		Assert.Equal(10000, over.GetComponent<Bonus>().Shadow.position.y);
		Assert.Equal(Scene.FloorLevel - 70, free.GetComponent<Bonus>().Shadow.position.y);
	}
}
