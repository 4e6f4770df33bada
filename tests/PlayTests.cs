/*
 * Each test first calls Isolated.InOwnProcess. In the test runner that call replays the test in a
 * child process and returns true, so the body below runs only in that child, where the game's
 * statics start fresh. A body builds a Game, which captures Console output into Printed, and then
 * drives the scene in three ways: Session commands such as click, tap, wait and background,
 * single-frame Session.Wait calls, and direct reads of singletons like GameManager.Instance and
 * Max.Instance. Assertions check both the status string returned after each command and the live
 * objects. Tests that check what survives a restart launch the program with Isolated.Host on a
 * save folder and then build a Game on the same folder.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing a player does in the game, played through host/'s scene as a player
/// plays it.
/// </summary>
public class PlayTests
{
	[Fact]
	public void Title_max_walks_jumps_and_starts_over_and_an_interstitial_shows()
	{
		// In the runner this returns true after the child process has passed, so everything below
		// executes only in the child, where GAME_TEST_PROCESS is set.
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		// Before any frame has run, the status shows only the intro panel and its promo label.
		Assert.Equal("[Intro] AppGratisLabel=\"Free app of the day\"", game.Session.Status());
		Transform max = Max.Instance.transform;

		int walkedFrames = 0, airborneFrames = 0, startsOver = 0;
		// Each frame compares Max's local position before and after one Session.Wait, over enough
		// frames for him to cross the title and wrap around.
		for (int frame = 0; frame < 1500; frame++)
		{
			Vector3 before = max.localPosition;
			game.Session.Wait(Session.FrameTime);
			Vector3 after = max.localPosition;
			// A walking frame moves him exactly 15 units right, and a jump shows as a y above
			// Scene.FloorLevel.
			if (after.x - before.x == 15) walkedFrames++;
			if (after.y > Scene.FloorLevel) airborneFrames++;
			if (after.x < before.x)
			{
				// A wrap is accepted only when the step would carry him past 1280 * 2 * 1.5 =
				// 3840, and he must reappear at exactly -1400.
				Assert.True(before.x + 15 > 1280 * 2 * 1.5f);
				Assert.Equal(-1400, after.x);
				startsOver++;
			}
			// No interstitial may be printed by frame 20, but one must be by frame 25.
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
		// After Play and three seconds, the TapToPlay panel shows its first hint and Max has
		// walked in to Max.MAX_POSITION.
		Assert.StartsWith("[TapToPlay] Hint=\"Tap to jump\"", game.Do("click Play", "wait 3"));
		Assert.Equal(Max.MAX_POSITION, Max.Instance.transform.localPosition.x);
		Assert.StartsWith("[TapToPlay] Hint=\"Double tap to jump higher\"", game.Do("click TapToPlay"));
		// The first tap only swaps the hint; the run starts with the second.
		Assert.False(GameManager.Instance.GamePlaying);
		Assert.StartsWith("[InGame]", game.Do("click TapToPlay"));
		Assert.True(GameManager.Instance.GamePlaying);

		// From the second game on, TapToPlay switches by itself after one second.
		Assert.StartsWith("[GameOver]", game.Do("wait 30"));
		// At 0.9 s after Restart the panel is still TapToPlay, and at 1.1 s it is InGame.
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
		// Frame numbers count elapsed run time for the speed formula below, and the loop goes on
		// until the score passes 5000, through every congratulation.
		for (int frame = 2; manager.Score < 5000; frame++)
		{
			// Distance grows by speed * frame time * 0.005, using the speed from before the frame;
			// at speed 120 that is 0.6 per second of play.
			distance += manager.ScrollingSpeed * Session.FrameTime * 0.005f * 1f;
			game.Session.Wait(Session.FrameTime);
			// The score must equal the whole part of the distance plus Max's coins.
			Assert.Equal((int)distance + Max.Instance.CoinCount, manager.Score);
			// Speed climbs linearly from 120 to the 900 cap over 60 s; at 30 s it is 120 + 780 *
			// 30 / 60 = 510.
			Assert.Equal(System.Math.Min(900, 120 + 780 * frame * Session.FrameTime / 60), manager.ScrollingSpeed, 0.01);
			// Only changes of the label's text are kept, so the list records the order in which
			// messages appeared.
			if (messages.Count == 0 || messages[messages.Count - 1] != congrats.text) messages.Add(congrats.text);
		}
		Assert.Equal(new string[] { "", "Stay focused", "Whaou 1000m !", "Ahah not too bad", "It's insane 2500m !", "Jumping King 5000m !" }, messages);
		// Leaving the game and coming back hides the message at once.
		Assert.Contains("Congrats=\"Jumping King 5000m !\"", game.Do("wait 1"));
		Assert.DoesNotContain("Congrats=", game.Do("background"));

		// At pause, the pause label, the in-game score label and the game-over label must all hold
		// the same score.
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
		// rise runs one command and returns how far Max's y moved during it.
		System.Func<string, float> rise = command =>
		{
			float y = max.localPosition.y;
			game.Do(command);
			return max.localPosition.y - y;
		};
		// Input y counts from the bottom, so (100, 700) is near the top-left of a 720-high screen;
		// a tap there gives no jump.
		Assert.Equal(0, rise("tap 100 700"));
		// A jump from the floor rises 1500 / 60 = 25 in the tap's frame, and a second jump rises
		// 1500 * 0.8 / 60 = 20, to three decimals; a third tap gives less than that.
		Assert.Equal(1500 / 60f, rise("tap"), 3);
		Assert.Equal(1500 * 0.8f / 60f, rise("tap 200 700"), 3);
		Assert.True(rise("tap") < 1500 * 0.8f / 60f);
		// After three seconds Max is back on the floor, and the full first jump works again.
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
		// Pool items are followed frame by frame until the score reaches 1000, each with the x it
		// had last frame.
		while (GameManager.Instance.Score < 1000)
		{
			// The step is computed before the frame, from the speed that the frame scrolls with.
			float step = GameManager.Instance.ScrollingSpeed * Session.FrameTime;
			game.Session.Wait(Session.FrameTime);
			foreach (Transform item in pool)
			{
				if (!item.gameObject.activeSelf)
				{
					SingleScrollable gone = item.GetComponent<SingleScrollable>();
					// An item that turns inactive must have been past -1280 minus half its width
					// (for a 200-wide sprite, -1380). Coins are exempt from this check.
					float edge = -1280 - (gone.Sprite != null ? gone.Sprite.width : gone.Width) / 2f;
					if (lastX.Remove(item, out float x)) Assert.True(x - step < edge || item.gameObject.name.StartsWith("Coin"), item.gameObject.name + " left at " + x);
					continue;
				}
				string kind = item.gameObject.name.Replace("(Clone)", "");
				SingleScrollable scrollable = item.GetComponent<SingleScrollable>();
				if (!lastX.ContainsKey(item))
				{
					kinds.Add(kind);
					// A newly seen item must come in beyond 1280 - 300 = 980, except explosions.
					Assert.True(item.localPosition.x > 1280 - 300 || kind.Contains("Explosion"), kind + " came in at " + item.localPosition.x);
				}
				else if (!scrollable.Flying && scrollable.Active)
				{
					// Active items that are not flying must move left by exactly one step per
					// frame, within 0.01.
					Assert.Equal(lastX[item] - step, item.localPosition.x, 0.01f);
				}
				lastX[item] = item.localPosition.x;
			}
		}
		Assert.True(kinds.IsSupersetOf(new string[] { "Obstacle", "Obstacle2", "Obstacle3", "RollingObstacle", "FlyingObstacle", "Coin" }), string.Join(" ", kinds));

		Max.Instance.GetComponent<BoxCollider2D>().enabled = true;
		int score = GameManager.Instance.Score;
		// With Max's collider on again, a coin placed on him is gone the same frame and the label
		// reads 1. One frame later the score has gained the coin plus at most one point of
		// distance.
		Transform coin = game.PutOnMax("Coin");
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal("1", CoinLabelSingleton.Instance.Label.text);
		game.Session.Wait(Session.FrameTime);
		Assert.InRange(GameManager.Instance.Score, score + 1, score + 2);

		// A coin left at x 1000 for 60 frames must show all eight animation sprites.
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

		// While CoinsTimesTwo is active, one coin adds 2.
		game.PutOnMax("CoinsTimesTwo");
		game.PutOnMax("Coin");
		Assert.Equal(2, Max.Instance.CoinCount);
		// A second one, 2 s in, counts from its own pick-up.
		game.Do("wait 2");
		game.PutOnMax("CoinsTimesTwo");
		game.Do("wait 1.5");
		game.PutOnMax("Coin");
		Assert.Equal(4, Max.Instance.CoinCount);
		game.Do("wait 1.5");
		game.PutOnMax("Coin");
		// The coin 3.5 s after the first pick-up still counted 2, while this one, 3 s after the
		// second, counts 1.
		Assert.Equal(5, Max.Instance.CoinCount);

		int before = manager.Score;
		game.Do("wait 2");
		int normal = manager.Score - before;
		game.PutOnMax("DistanceTimesTwo");
		before = manager.Score;
		game.Do("wait 2");
		// Two seconds give 8 to 10 points normally and 17 to 19 under DistanceTimesTwo.
		Assert.InRange(normal, 8, 10);
		Assert.InRange(manager.Score - before, 17, 19);
		game.Do("wait 1");

		// An obstacle waiting at x 1000 on the floor is gone 0.1 s after ObstacleBonus is picked
		// up, and the bonus is off again within 6 s.
		Transform obstacle = JMHelper.SpawnFromPool("Pool", "Obstacle2");
		obstacle.localPosition = new Vector3(1000, Scene.FloorLevel);
		game.PutOnMax("ObstacleBonus");
		game.Do("wait 0.1");
		Assert.False(obstacle.gameObject.activeSelf);
		Assert.True(ObstacleManager.Instance.IsObstacleBonusOn);
		game.Do("wait 6");
		Assert.False(ObstacleManager.Instance.IsObstacleBonusOn);

		// With a heart, a hit keeps the run going and hides MaxVisual. A second hit 0.3 s later is
		// survived too, but a third, 0.6 s after the first, ends the game.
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

	[Fact]
	public void Game_over_explodes_the_group_shows_the_score_keeps_the_best_and_vibrates_with_sound()
	{
		if (Isolated.InOwnProcess(this)) return;
		// A first launch of the program: a run, its continue, and the game over after it.
		string saveFolder = Game.NewSaveFolder();
		string first = Isolated.Host(saveFolder, 1, "click Play", "wait 1", "click TapToPlay", "click TapToPlay", "wait 30", "click Continue", "wait 30");
		// The +1 skips the newline, so the slice starts at the last game-over status printed.
		string last = first.Substring(first.LastIndexOf("\n[GameOver]") + 1);
		// On the first launch, the best score is that run's own score.
		Assert.Equal(Game.Number(last, "GameOverScore"), Game.Number(last, "Best"));
		Assert.Contains("[Handheld] vibrated", first);

		// The next launch, with sound off: a shorter run.
		Game game = new Game(1, saveFolder);
		game.Do("click Sound", "click Play", "wait 2");
		while (GameManager.Instance.GamePlaying) game.Session.Wait(Session.FrameTime);
		List<Obstacle> exploded = new List<Obstacle>();
		// More than one exploded obstacle must be active in the pool, and each one's neighbours
		// must be empty or exploded too.
		foreach (Transform item in GameObject.Find("Pool").transform)
		{
			Obstacle obstacle = item.GetComponent<Obstacle>();
			if (item.gameObject.activeSelf && obstacle != null && obstacle.HasExploded) exploded.Add(obstacle);
		}
		Assert.True(exploded.Count > 1);
		exploded.ForEach(o => Assert.All(o.NearByObstacles, n => Assert.True(n == null || n.HasExploded)));
		Assert.True(Max.Instance.IsDead);
		// Max is dead, and his skeleton plays the ko animation.
		Assert.Equal("ko", Max.Instance.MaxVisual.GetComponent<SkeletonAnimation>().state.Current);

		// Two seconds later the exploded obstacles are inactive and Max is on the floor. The
		// game-over screen shows this run's score beside the first launch's best, which this
		// shorter run did not beat.
		string status = game.Do("wait 2");
		exploded.ForEach(o => Assert.False(o.gameObject.activeSelf));
		Assert.Equal(Scene.FloorLevel, Max.Instance.transform.localPosition.y);
		Assert.StartsWith("[GameOver]", status);
		Assert.Equal(GameManager.Instance.Score, Game.Number(status, "GameOverScore"));
		Assert.True(GameManager.Instance.Score < Game.Number(last, "Best"));
		Assert.Equal(Game.Number(last, "Best"), Game.Number(status, "Best"));
		// Printed holds only this process's output, so the vibration line printed by the first
		// launch does not count here.
		Assert.DoesNotContain("vibrated", game.Printed.ToString());
	}

	[Fact]
	public void Pause_stops_play_and_resume_counts_down_to_the_old_speed()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		ObstacleManager.Instance.Generation = false;
		game.StartRun();
		game.Do("wait 3");
		GameManager manager = GameManager.Instance;
		SkeletonAnimation animation = Max.Instance.MaxVisual.GetComponent<SkeletonAnimation>();
		float speed = manager.ScrollingSpeed;
		// Pausing shows the score, stops scrolling, freezes the skeleton at time scale 0 and stops
		// the footsteps; two seconds later the status is unchanged.
		string paused = game.Do("click PauseBtn");
		Assert.StartsWith("[Pause] PauseScore=\"" + manager.Score + "\"", paused);
		Assert.Equal(0, manager.ScrollingSpeed);
		Assert.Equal(0, animation.timeScale);
		Assert.False(AudioController.IsPlaying("FootSteps"));
		Assert.Equal(paused, game.Do("wait 2"));

		// Resume counts 3, 2, 1 one second apart. Play restarts only at GO !, at the old speed
		// within 0.5, with time scale 1.5 and footsteps on, and the countdown is gone 1.1 s later.
		Assert.Contains("Countdown=\"3\"", game.Do("click Resume"));
		Assert.Contains("Countdown=\"2\"", game.Do("wait 1"));
		Assert.Contains("Countdown=\"1\"", game.Do("wait 1"));
		Assert.False(manager.GamePlaying);
		Assert.Contains("Countdown=\"GO !\"", game.Do("wait 1"));
		Assert.True(manager.GamePlaying);
		Assert.Equal(speed, manager.ScrollingSpeed, 0.5f);
		Assert.Equal(1.5f, animation.timeScale);
		Assert.True(AudioController.IsPlaying("FootSteps"));
		Assert.DoesNotContain("Countdown", game.Do("wait 1.1"));
	}

	[Fact]
	public void Continue_after_a_video_the_run_goes_on_once()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.StartRun();
		string over = game.Do("wait 30");
		// While a continue is offered, Restart and Share sit at -450 and 450.
		Assert.StartsWith("[GameOver] ContinueLabel=\"Continue\"", over);
		Assert.Equal(-450, GameObject.Find("Restart").transform.localPosition.x);
		Assert.Equal(450, GameObject.Find("Share").transform.localPosition.x);

		// Continue plays a video with the music stopped. A second later MainMusic is back, a
		// countdown from 3 shows, and Max stands at MAX_POSITION.
		Assert.StartsWith("[InGame]", game.Do("click Continue"));
		Assert.Contains("[AdColony] showing a video", game.Printed.ToString());
		Assert.Null(AudioController.CurrentMusic);
		game.Do("wait 1");
		Assert.Equal("MainMusic", AudioController.CurrentMusic);
		Assert.Contains("Countdown=\"3\"", game.Session.Status());
		Assert.Equal(Max.MAX_POSITION, Max.Instance.transform.localPosition.x);
		game.Do("wait 3");
		Assert.True(GameManager.Instance.GamePlaying);
		SkeletonAnimation animation = Max.Instance.MaxVisual.GetComponent<SkeletonAnimation>();
		Assert.Equal("running", animation.state.Current);
		Assert.Equal(1.5f, animation.timeScale);

		while (GameManager.Instance.GamePlaying) game.Session.Wait(Session.FrameTime);
		// After the second death no Continue is offered, Restart and Share move in to -200 and
		// 200, and a click on Continue is refused.
		Assert.DoesNotContain("Continue", game.Do("wait 1"));
		Assert.Equal(-200, GameObject.Find("Restart").transform.localPosition.x);
		Assert.Equal(200, GameObject.Find("Share").transform.localPosition.x);
		Assert.Equal("Continue is not clickable", game.Do("click Continue").Split('\n')[0]);
	}

	[Fact]
	public void Restart_empties_the_pool_resets_max_and_starts_a_new_run()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.StartRun();
		Assert.StartsWith("[GameOver]", game.Do("wait 30"));
		// Restart leaves every pool item inactive and Max alive with no coins, running. A second
		// later a new run starts at score 0 with no continue used, and it scores within three
		// seconds.
		Assert.StartsWith("[TapToPlay]", game.Do("click Restart"));
		foreach (Transform item in GameObject.Find("Pool").transform) Assert.False(item.gameObject.activeSelf);
		Assert.False(Max.Instance.IsDead);
		Assert.Equal(0, Max.Instance.CoinCount);
		Assert.Equal("running", Max.Instance.MaxVisual.GetComponent<SkeletonAnimation>().state.Current);

		Assert.StartsWith("[InGame] Score=\"0\"", game.Do("wait 1"));
		Assert.True(GameManager.Instance.GamePlaying);
		Assert.Equal(0, GameManager.Instance.NumberOfContinue);
		Assert.True(Game.Number(game.Do("wait 3"), "Score") > 0);
	}

	[Fact]
	public void Sound_and_music_toggle_tint_set_their_volumes_and_are_restored_at_the_next_launch()
	{
		if (Isolated.InOwnProcess(this)) return;
		string saveFolder = Game.NewSaveFolder();
		// The first launch switches both toggles off and quits, and the next launch on the same
		// folder must find them off.
		Isolated.Host(saveFolder, 1, "click Sound", "click Music");

		Game game = new Game(1, saveFolder);
		UISprite sound = GameObject.Find("Sound").GetComponent<UISprite>();
		UISprite music = GameObject.Find("Music").GetComponent<UISprite>();
		Assert.False(Params.Instance.SoundEnabled);
		Assert.False(Params.Instance.MusicEnabled);
		// Off means volume 0 and a 0.4 grey tint.
		Assert.Equal(0, AudioController.GetCategoryVolume("SFX"));
		Assert.Equal(0, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1f), sound.color);
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1f), music.color);

		// Music is stopped first, so MainMusic playing afterwards shows that the music toggle
		// restarted it. When on, SFX is at 1 and music at 0.5, both tinted white.
		AudioController.StopMusic();
		game.Do("click Sound", "click Music");
		Assert.True(Params.Instance.SoundEnabled);
		Assert.True(Params.Instance.MusicEnabled);
		Assert.Equal(1, AudioController.GetCategoryVolume("SFX"));
		Assert.Equal(0.5f, AudioController.GetCategoryVolume("Music"));
		Assert.Equal(Color.white, sound.color);
		Assert.Equal(Color.white, music.color);
		Assert.Equal("MainMusic", AudioController.CurrentMusic);
	}

	[Fact]
	public void Ads_the_test_buttons_fetch_and_show_and_the_best_network_is_used()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.Do("wait 1");
		Assert.Equal(1, game.Times("[Chartboost] showing an interstitial"));
		// FetchAndShow's ad, ready at once, is followed by the fetch of the next one.
		Assert.Equal(1, game.Times("[Chartboost] showing an interstitial at Default" + System.Environment.NewLine + "RaiseReceiveAdEvent"));
		int received = game.Times("RaiseReceiveAdEvent");
		// Input y counts from the bottom: the tap at (10, 710) raises two more receive events, and
		// the one at (10, 610), 100 lower, shows a second interstitial.
		game.Do("tap 10 710");
		Assert.Equal(received + 2, game.Times("RaiseReceiveAdEvent"));
		game.Do("tap 10 610");
		Assert.Equal(2, game.Times("[Chartboost] showing an interstitial"));
		Assert.True(AdCore.Instance.ShowVideo());
		Assert.Contains("[AdColony] showing a video", game.Printed.ToString());
	}

	[Fact]
	public void Share_posts_the_run_score_through_the_loaded_facebook()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		// The Facebook init line is printed during construction, and the later feed post carries
		// the game-over score.
		Assert.Contains("FB init delegate", game.Printed.ToString());
		game.StartRun();
		string over = game.Do("wait 30");
		game.Do("click Share");
		Assert.Contains("[Facebook] feed post: My run - I just scored " + Game.Number(over, "GameOverScore") + " points!", game.Printed.ToString());
	}

	[Fact]
	public void Promo_shows_until_clicked_once_also_after_a_restart_of_the_program()
	{
		if (Isolated.InOwnProcess(this)) return;
		string saveFolder = Game.NewSaveFolder();
		// In the first launch, the first click on AppGratis leads to the TapToPlay panel and the
		// second is refused.
		string first = Isolated.Host(saveFolder, 1, "click Play", "click AppGratis", "click AppGratis");
		// What each command printed ends with the screen's state.
		string[] steps = first.Split("\n> ");
		Assert.EndsWith("AppGratisLabel=\"Free app of the day\"", steps[1].TrimEnd());
		Assert.EndsWith("[TapToPlay] Hint=\"Tap to jump\"", steps[2].TrimEnd());
		Assert.StartsWith("click AppGratis\nAppGratis is not clickable", steps[3]);

		Game game = new Game(1, saveFolder);
		// On the next launch with the same folder, the promo is absent from the status and cannot
		// be clicked.
		Assert.DoesNotContain("AppGratis", game.Session.Status());
		Assert.StartsWith("AppGratis is not clickable", game.Do("click AppGratis"));
	}

	[Fact]
	public void One_click_per_showing_a_button_takes_one_click_until_its_panel_shows_again()
	{
		if (Isolated.InOwnProcess(this)) return;
		Game game = new Game();
		game.StartRun();
		game.Do("wait 30");
		// Share takes one click per showing of the game-over panel. A second click is refused, and
		// after a restart and another game over it works again, for two posts in all.
		Assert.StartsWith("[GameOver]", game.Do("click Share"));
		Assert.StartsWith("Share is not clickable", game.Do("click Share"));
		game.Do("click Restart", "wait 30");
		Assert.StartsWith("[GameOver]", game.Do("click Share"));
		Assert.Equal(2, game.Times("[Facebook] feed post"));
	}
}
