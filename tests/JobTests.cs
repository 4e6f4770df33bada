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

	[Fact]
	public void Start_the_first_tap_changes_the_hint_and_the_second_starts_the_run()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		Assert.StartsWith("[TapToPlay] Hint=\"Tap to jump\"", game.Do("click Play", "wait 3"));
		Assert.Equal(Max.MAX_POSITION, Max.Instance.transform.localPosition.x);
		Assert.StartsWith("[TapToPlay] Hint=\"Double tap to jump higher\"", game.Do("click TapToPlay"));
		Assert.False(GameManager.Instance.GamePlaying);
		Assert.StartsWith("[InGame]", game.Do("click TapToPlay"));
		Assert.True(GameManager.Instance.GamePlaying);

		// From the second game on, TapToPlay switches by itself after one second.
		Assert.StartsWith("[GameOver]", game.Do("wait 30"));
		Assert.StartsWith("[TapToPlay]", game.Do("click Restart", "wait 0.9"));
		Assert.StartsWith("[InGame]", game.Do("wait 0.2"));
		Assert.True(GameManager.Instance.GamePlaying);
	}

	[Fact]
	public void Run_score_is_distance_plus_coins_speed_ramps_and_congratulations_pop()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		ObstacleManager.Instance.Generation = false;
		game.StartRun();
		GameManager manager = GameManager.Instance;
		UILabel congrats = GameObject.Find("Congrats").GetComponent<UILabel>();
		List<string> messages = new List<string>();
		// The run's first frame ran with the second click, at the lowest speed.
		float distance = 120 * Session.FrameTime * 0.005f * 1f;
		for (int frame = 2; manager.Score < 5000; frame++)
		{
			distance += manager.ScrollingSpeed * Session.FrameTime * 0.005f * 1f;
			game.Session.Wait(Session.FrameTime);
			Assert.Equal((int)distance + Max.Instance.CoinCount, manager.Score);
			Assert.Equal(System.Math.Min(900, 120 + 780 * frame * Session.FrameTime / 60), manager.ScrollingSpeed, 0.01);
			if (messages.Count == 0 || messages[messages.Count - 1] != congrats.text) messages.Add(congrats.text);
		}
		Assert.Equal(new string[] { "", "Stay focused", "Whaou 1000m !", "Ahah not too bad", "It's insane 2500m !", "Jumping King 5000m !" }, messages);

		string score = manager.Score.ToString();
		game.Do("click PauseBtn");
		Assert.Equal(score, GameObject.Find("PauseScore").GetComponent<UILabel>().text);
		Assert.Equal(score, ScoreLabelSingleton.Instance.Label.text);
		Assert.Equal(score, ScoreLabelSingleton.Instance.GameOverLabel.text);
	}

	[Fact]
	public void Jump_a_tap_jumps_a_second_jumps_lower_a_third_does_nothing_and_the_corner_is_kept()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		ObstacleManager.Instance.Generation = false;
		game.StartRun();
		game.Do("wait 3");
		Transform max = Max.Instance.transform;
		System.Func<string, float> rise = command =>
		{
			float y = max.localPosition.y;
			game.Do(command);
			return max.localPosition.y - y;
		};
		Assert.Equal(0, rise("tap 100 700"));
		Assert.Equal(1500 / 60f, rise("tap"), 3);
		Assert.Equal(1500 * 0.8f / 60f, rise("tap 200 700"), 3);
		Assert.True(rise("tap") < 1500 * 0.8f / 60f);
		game.Do("wait 3");
		Assert.Equal(Scene.FloorLevel, max.localPosition.y);
		Assert.Equal(1500 / 60f, rise("tap"), 3);
	}

	[Fact]
	public void Obstacles_and_coins_come_in_scroll_and_go_back_to_the_pool_and_coins_count()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.StartRun();
		// Max lets everything pass, so that the run goes on.
		Max.Instance.GetComponent<BoxCollider2D>().enabled = false;
		Transform pool = GameObject.Find("Pool").transform;
		HashSet<string> kinds = new HashSet<string>();
		Dictionary<Transform, float> lastX = new Dictionary<Transform, float>();
		while (GameManager.Instance.Score < 1000)
		{
			float step = GameManager.Instance.ScrollingSpeed * Session.FrameTime;
			game.Session.Wait(Session.FrameTime);
			foreach (Transform item in pool)
			{
				if (!item.gameObject.activeSelf)
				{
					SingleScrollable gone = item.GetComponent<SingleScrollable>();
					float edge = -1280 - (gone.Sprite != null ? gone.Sprite.width : gone.Width) / 2f;
					if (lastX.Remove(item, out float x)) Assert.True(x - step < edge || item.gameObject.name.StartsWith("Coin"), item.gameObject.name + " left at " + x);
					continue;
				}
				string kind = item.gameObject.name.Replace("(Clone)", "");
				SingleScrollable scrollable = item.GetComponent<SingleScrollable>();
				if (!lastX.ContainsKey(item))
				{
					kinds.Add(kind);
					Assert.True(item.localPosition.x > 1280 - 300 || kind.Contains("Explosion"), kind + " came in at " + item.localPosition.x);
				}
				else if (!scrollable.Flying && scrollable.Active)
				{
					Assert.Equal(lastX[item] - step, item.localPosition.x, 0.01f);
				}
				lastX[item] = item.localPosition.x;
			}
		}
		Assert.True(kinds.IsSupersetOf(new string[] { "Obstacle", "Obstacle2", "Obstacle3", "RollingObstacle", "FlyingObstacle", "Coin" }), string.Join(" ", kinds));

		Max.Instance.GetComponent<BoxCollider2D>().enabled = true;
		int score = GameManager.Instance.Score;
		Transform coin = game.PutOnMax("Coin");
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal("1", CoinLabelSingleton.Instance.Label.text);
		game.Session.Wait(Session.FrameTime);
		Assert.InRange(GameManager.Instance.Score, score + 1, score + 2);

		coin = JMHelper.SpawnFromPool("Pool", "Coin");
		coin.localPosition = new Vector3(1000, 0);
		HashSet<string> frames = new HashSet<string>();
		for (int frame = 0; frame < 60; frame++)
		{
			game.Session.Wait(Session.FrameTime);
			frames.Add(coin.GetComponent<UISprite>().spriteName);
		}
		Assert.Equal(new HashSet<string> { "coin1", "coin2", "coin3", "coin4", "coin5", "coin6", "coin7", "coin8" }, frames);
	}

	[Fact]
	public void Bonuses_heart_saves_a_hit_coins_and_distance_double_obstacles_turn_to_coins()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		ObstacleManager.Instance.Generation = false;
		game.StartRun();
		game.Do("wait 60");
		GameManager manager = GameManager.Instance;

		game.PutOnMax("CoinsTimesTwo");
		game.PutOnMax("Coin");
		Assert.Equal(2, Max.Instance.CoinCount);
		game.Do("wait 3");
		game.PutOnMax("Coin");
		Assert.Equal(3, Max.Instance.CoinCount);

		int before = manager.Score;
		game.Do("wait 2");
		int normal = manager.Score - before;
		game.PutOnMax("DistanceTimesTwo");
		before = manager.Score;
		game.Do("wait 2");
		Assert.InRange(normal, 8, 10);
		Assert.InRange(manager.Score - before, 17, 19);
		game.Do("wait 1");

		Transform obstacle = JMHelper.SpawnFromPool("Pool", "Obstacle2");
		obstacle.localPosition = new Vector3(1000, Scene.FloorLevel);
		game.PutOnMax("ObstacleBonus");
		game.Do("wait 0.1");
		Assert.False(obstacle.gameObject.activeSelf);
		Assert.True(ObstacleManager.Instance.IsObstacleBonusOn);
		game.Do("wait 6");
		Assert.False(ObstacleManager.Instance.IsObstacleBonusOn);

		game.PutOnMax("Heart");
		game.PutOnMax("Obstacle2");
		Assert.True(manager.GamePlaying);
		Assert.False(Max.Instance.MaxVisual.activeSelf);
		game.Do("wait 0.3");
		game.PutOnMax("Obstacle2");
		Assert.True(manager.GamePlaying);
		game.Do("wait 0.3");
		game.PutOnMax("Obstacle2");
		Assert.False(manager.GamePlaying);
		Assert.StartsWith("[GameOver]", game.Session.Status());
	}
}
