/*
 * Spawns obstacles, coins and bonus pickups just past the right edge of the screen while
 * Generation is on and the game is playing. Update counts down separate timers for the next
 * obstacle, heart, double-coin bonus and double-distance bonus. Each spawn method takes an object
 * from the shared "Pool" and draws its next delay. SpawnObstacle builds single, moving or stacked
 * groups, links the pieces through GroupObstacles and may add coins around them. A six-second
 * obstacle bonus, started by EnableObstacleBonus and cleared by Reset, makes GetObstacle hand out
 * coins in place of obstacles.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ObstacleManager : SingletonMonoBehaviour<ObstacleManager>
{
	public bool Generation;
	public float FloorLevel;
	public float FloorLevelSlantwise;
	public float FloorLevelForShadow;
	public float OverlapDiff;
	public float CoinShadowHeight;
	/// <summary>
	/// Serves both as the maximum extra spacing of a second ground box and as the ± horizontal
	/// jitter of a stacked top box.
	/// </summary>
	public float RandomOverlap;
	public float ClosestObstacleTime;
	/// <summary>
	/// Minimum delay before the next obstacle after a stacked group; ClosestObstacleTime applies
	/// after single obstacles, and both share FarthestObstacleTime as the maximum.
	/// </summary>
	public float ClosestObstacleTimeWhenMulti;
	public float FarthestObstacleTime;
	public float BonusMinHeight;
	public float BonusMaxHeight;
	/// <summary>
	/// Compared in seconds against both the time since the last spawn and the time until the next
	/// obstacle.
	/// </summary>
	public float BonusMinDistanceToObstacle;
	public float HeartMinTime;
	public float HeartMaxTime;
	public float CoinBonusMinTime;
	public float CoinBonusMaxTime;
	public float DistanceBonusMinTime;
	public float DistanceBonusMaxTime;

	/// <summary>
	/// Countdown timers in seconds; a spawn is due when a timer reaches zero or below.
	/// </summary>
	private float mNextObstacleIn;
	private float mNextHeartIn;
	private float mNextCoinBonusIn;
	private float mNextDistanceBonusIn;
    private bool mIsObstacleBonusOn;
	
	public int RandomMovingObstacle = 6;
	/// <summary>
	/// Moving obstacles appear only once GameManager's score is above this value.
	/// </summary>
	public int DistanceForMovingObstacle = 400;
    /// <summary>
    /// Set while a rolling obstacle waits before appearing; any other SpawnObstacle run that starts
    /// during the wait exits at once.
    /// </summary>
    private bool mBusy = false;
    /// <summary>
    /// Seconds since an obstacle or bonus was last spawned; reset to 10.0 by Reset.
    /// </summary>
    private float mLastObjectWas = 10.0f;

    public bool IsObstacleBonusOn
    {
        get { return mIsObstacleBonusOn; }
    }

    void Start()
    {
        Reset();
    }
    
    /// <summary>
    /// Draws fresh bonus delays, makes the next obstacle due at once and ends any running obstacle
    /// bonus. It is called from Start and is public so a new run can restart the timers.
    /// </summary>
    public void Reset()
    {
        mNextHeartIn = Random.Range(HeartMinTime, HeartMaxTime);
        mNextCoinBonusIn = Random.Range(CoinBonusMinTime, CoinBonusMaxTime);
        mNextDistanceBonusIn = Random.Range(DistanceBonusMinTime, DistanceBonusMaxTime);
        mLastObjectWas = 10.0f;
        mNextObstacleIn = 0;

        // Stopping by name works because EnableObstacleBonus starts this routine by name.
        StopCoroutine("EnableObstacleBonusRoutine");
		mIsObstacleBonusOn = false;
    }

	void Update()
	{
        if (!Generation)
        {
            return;
        }

		if (GameManager.Instance.GamePlaying)
		{
            mNextObstacleIn -= Time.deltaTime;
            mLastObjectWas += Time.deltaTime;
            // While a rolling spawn is waiting, the timer stays at or below zero, so a new
            // coroutine starts each frame and exits on mBusy, and mLastObjectWas keeps resetting
            // until a new delay is drawn.
            if(mNextObstacleIn <= 0)
			{
				StartCoroutine(SpawnObstacle());
                mLastObjectWas = 0.0f;
			}

			mNextHeartIn -= Time.deltaTime;
		    if (mNextHeartIn <= 0)
		    {
                // A due bonus is held back when it would land within BonusMinDistanceToObstacle
                // seconds of the last or the next spawn. Its timer stays at or below zero, so it
                // is retried every frame, and a new delay is drawn only inside its spawn method.
                if (mLastObjectWas >= BonusMinDistanceToObstacle && mNextObstacleIn >= BonusMinDistanceToObstacle)
                {
                    SpawnHeart();
                    mLastObjectWas = 0.0f;
                }
		    }

			mNextCoinBonusIn -= Time.deltaTime;
		    if (mNextCoinBonusIn <= 0)
		    {
                if (mLastObjectWas >= BonusMinDistanceToObstacle && mNextObstacleIn >= BonusMinDistanceToObstacle)
                {
                    SpawnCoinBonus();
                    mLastObjectWas = 0.0f;
                }
		    }

			mNextDistanceBonusIn -= Time.deltaTime;
			if(mNextDistanceBonusIn <= 0)
			{
                if (mLastObjectWas >= BonusMinDistanceToObstacle && mNextObstacleIn >= BonusMinDistanceToObstacle)
                {
                    SpawnDistanceBonus();
                    mLastObjectWas = 0.0f;
                }
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine so that a rolling obstacle can be delayed; every other path finishes in
	/// the same frame it starts.
	/// </summary>
	private IEnumerator SpawnObstacle()
	{
        if (mBusy)
        {
            yield break;
        }
		
		// Integer Random.Range excludes the upper bound, so 0..19 gives a 1 in 20 chance of an
		// obstacle-bonus pickup instead of an obstacle, unless the bonus is already active.
		int rand = Random.Range(0, 20);
		if(rand == 0 && mIsObstacleBonusOn == false)
		{
			Transform obstacleBonusTransform = JMHelper.SpawnFromPool("Pool", "ObstacleBonus");
			UISprite obstacleBonusSprite = obstacleBonusTransform.GetComponent<UISprite>();
			obstacleBonusSprite.depth = 51;
			// Places the centre half a sprite past the right edge; for example, a screen width of
			// 1080, an adjustment of 1 and a sprite width of 100 give x = 540 + 50 = 590.
			float xBonus = Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f + obstacleBonusSprite.width * 0.5f;
			obstacleBonusTransform.localPosition = new Vector3(xBonus, FloorLevel, 0.0f);
			
			mNextObstacleIn = Random.Range(ClosestObstacleTime, FarthestObstacleTime);
			
			yield break;
		}
		
		Transform obstacleTransform1 = null;
		Transform obstacleTransform2 = null;
		Transform obstacleTransform3 = null;
		bool multi = false;
		bool slantwise = false;
		bool movingObstacle = false;
		bool rolling = false;
		string obstacle = "Obstacle2";
		
		// Random.Range(0, 7) gives values 0..6 when RandomMovingObstacle is 6. Only 0 and 6 are
		// multiples of 6, so a moving obstacle has a 2 in 7 chance once the score condition holds.
		if(Random.Range(0,RandomMovingObstacle+1) % RandomMovingObstacle == 0
			&& GameManager.Instance.Score > DistanceForMovingObstacle)
		{
			Debug.Log("MOVING OBSTACLE");
            movingObstacle = true;
			if(Random.Range(0,2) == 0)
			{
				rolling = true;
                mBusy = true;
                // A rolling obstacle appears 0.35 to 0.5 seconds after it is scheduled.
                yield return new WaitForSeconds(Random.Range(0.35f, 0.5f));
                mBusy = false;
				obstacle = "RollingObstacle";
			}
			else
			{
				obstacle = "FlyingObstacle";
			}
		}
		
		obstacleTransform1 = GetObstacle(obstacle);
		UISprite obstacleSprite = obstacleTransform1.GetComponent<UISprite>();
		obstacleSprite.depth = 51;
		float x = Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f + obstacleSprite.width * 0.5f;
		// A rolling obstacle sits 35 units above the floor level.
		obstacleTransform1.localPosition = new Vector3(x, FloorLevel + (rolling ? 35 : 0), 0.0f);
		PositionShadow(obstacleTransform1);
		
		rand = Random.Range(0, 2);
		// Half of non-moving spawns become a stacked group. Half of those also get a second ground
		// box before the top box is added.
		if(rand == 0 && !movingObstacle)
		{
			multi = true;
			
			rand = Random.Range(0, 2);
			if(rand == 0)
			{
				int randNormalOrSlantwise = Random.Range(0, 2);
				
				if(randNormalOrSlantwise == 0)
				{
					obstacleTransform2 = GetObstacle("Obstacle2");
					// Example: a first box width of 200, an OverlapDiff of 20 and a RandomOverlap
					// of 10 give 160 − 20 + 0..10, that is 140 to 150 units between the two
					// centres.
					float distanceToFirstBox = obstacleSprite.width * 0.8f - OverlapDiff + Random.Range(0.0f, RandomOverlap);
					obstacleTransform2.localPosition = new Vector3(x + distanceToFirstBox, FloorLevel, 0.0f);
					
					// Moving x to the midpoint of both ground boxes centres the top box and the
					// later coins over the pair.
					x += distanceToFirstBox * 0.5f;
				}
				else
				{
					slantwise = true;
					obstacleTransform2 = GetObstacle("Obstacle3");
					// The slantwise box keeps a fixed spacing of 0.8 widths on its own floor level
					// and leaves x unchanged, which is why the trailing coin later moves 300 units
					// instead of 200.
					float distanceToFirstBox = obstacleSprite.width * 0.8f;
					obstacleTransform2.localPosition = new Vector3(x + distanceToFirstBox, FloorLevelSlantwise, 0.0f);
				}
				
				obstacleSprite = obstacleTransform2.GetComponent<UISprite>();
				// Depths 51, 52 and 53 make the first box, the second box and the top box draw in
				// front of one another in that order.
				obstacleSprite.depth = 52;
				PositionShadow(obstacleTransform2);
			}
			
			obstacleTransform3 = GetObstacle("Obstacle");
			obstacleSprite = obstacleTransform3.GetComponent<UISprite>();
			obstacleSprite.depth = 53;
			float xSecondFloor = x + Random.Range(-RandomOverlap, RandomOverlap);
			// The top box rests at the floor plus its own height minus OverlapDiff, shifted
			// horizontally by up to ±RandomOverlap, and its shadow is hidden.
			obstacleTransform3.localPosition = new Vector3(xSecondFloor, FloorLevel + obstacleSprite.height - OverlapDiff, 0.0f);
			HideShadow(obstacleTransform3);
			
			rand = Random.Range(0,2);
			if(rand == 0)
			{
				// A coin over the top box is raised by an extra 125 units, both for the coin and
				// for its shadow height.
				float boxeHeight = 125.0f;
				SpawnCoin(obstacleTransform3, xSecondFloor, FloorLevel + Random.Range(200.0f, 400.0f) + boxeHeight, FloorLevel + CoinShadowHeight + boxeHeight);
			}
		}
		
		GroupObstacles(obstacleTransform1, obstacleTransform2, obstacleTransform3);

		rand = Random.Range(0, 2);
		if(!multi && rand == 0)
		{
			// A single obstacle gets a coin above it half the time; moving obstacles use
			// FloorLevelForShadow as the coin's shadow level.
			SpawnCoin(obstacleTransform1, x, FloorLevel + Random.Range(200.0f, 550.0f), movingObstacle ? FloorLevelForShadow : FloorLevel + CoinShadowHeight);
		}
		
		rand = Random.Range(0,2);
		if(rand == 0)
		{
			// Independent half chances add free coins 200 units before and after the obstacle.
			// forceShadow keeps their shadows even during the obstacle bonus.
			SpawnCoin(null, x - 200, FloorLevel + Random.Range(100.0f, 550.0f), FloorLevelForShadow, true);
		}
		
		rand = Random.Range(0,2);
		if(rand == 0)
		{
			float xAdd = 200;
			if(slantwise)
			{
				xAdd = 300;
			}
			
			SpawnCoin(null, x + xAdd, FloorLevel + Random.Range(100.0f, 550.0f), FloorLevelForShadow, true);
		}
		
		float minTime = 0.0f;
		if(multi)
		{
			minTime = ClosestObstacleTimeWhenMulti;
		}
		else
		{
			minTime = ClosestObstacleTime;
		}
		float maxTime = FarthestObstacleTime;
		
		mNextObstacleIn = Random.Range(minTime, maxTime);
	}

    /// <summary>
    /// Gives each existing piece the other two as neighbours, so every obstacle in a group knows
    /// its companions; missing pieces are stored as null.
    /// </summary>
    private void GroupObstacles(Transform obstacleTransform1, Transform obstacleTransform2, Transform obstacleTransform3)
    {
        if (obstacleTransform1)
        {
            grpObs(obstacleTransform1, obstacleTransform2, obstacleTransform3);
        }
        if (obstacleTransform2)
        {
            grpObs(obstacleTransform2, obstacleTransform1, obstacleTransform3);
        }
        if (obstacleTransform3)
        {
            grpObs(obstacleTransform3, obstacleTransform1, obstacleTransform2);
        }
    }

    /// <summary>
    /// Fills slots 0 and 1 of the first transform's NearByObstacles; a transform without an
    /// Obstacle component is left unchanged.
    /// </summary>
    private void grpObs(Transform obstacleTransform1, Transform obstacleTransform2, Transform obstacleTransform3)
    {
        Obstacle obst = obstacleTransform1.GetComponent<Obstacle>();
        if (obst == null)
        {
            return;
        }

        Obstacle obst2 = null;
        if (obstacleTransform2) { obst2 = obstacleTransform2.GetComponent<Obstacle>(); }

        Obstacle obst3 = null;
        if (obstacleTransform3) { obst3 = obstacleTransform3.GetComponent<Obstacle>(); }

        obst.NearByObstacles[0] = obst2;
        obst.NearByObstacles[1] = obst3;
    }

    /// <summary>
    /// During the obstacle bonus, a pooled coin replaces every requested obstacle type.
    /// </summary>
    private Transform GetObstacle(string obstacleType = "Obstacle2")
	{
		if(mIsObstacleBonusOn)
		{
			return JMHelper.SpawnFromPool("Pool", "Coin");
		}
		
		return JMHelper.SpawnFromPool("Pool", obstacleType);
	}
	
	/// <summary>
	/// Only objects that carry a Bonus component get their shadow placed, at FloorLevelForShadow.
	/// </summary>
	private void PositionShadow(Transform transform)
	{
		Bonus bonusScript = transform.GetComponent<Bonus>();
		if(bonusScript)
		{
			bonusScript.PositionShadow(FloorLevelForShadow);
		}
	}
	
	/// <summary>
	/// Passes 100000 as the shadow level instead of the floor level; this is used for the stacked
	/// top box.
	/// </summary>
	private void HideShadow(Transform transform)
	{
		Bonus bonusScript = transform.GetComponent<Bonus>();
		if(bonusScript)
		{
			bonusScript.PositionShadow(100000);
		}
	}
	
	/// <summary>
	/// Places a pooled coin and sets its shadow height and HasShadow flag. When given an obstacle
	/// with an Obstacle component, it also records the coin as that obstacle's Coin. During the
	/// obstacle bonus, the shadow height becomes 100000 unless forceShadow is set.
	/// </summary>
	private void SpawnCoin(Transform obstacleTransform, float x, float level, float shadowHeight, bool forceShadow = false)
	{
		Transform coinTransform = JMHelper.SpawnFromPool("Pool", "Coin");
		coinTransform.localPosition = new Vector3(x, level, 0.0f);
		
		if(mIsObstacleBonusOn && !forceShadow)
		{
			shadowHeight = 100000;
		}
		
		Bonus bonusScript = coinTransform.GetComponent<Bonus>();
		bonusScript.PositionShadow(shadowHeight);
		
		// HasShadow follows forceShadow alone, not the shadow height passed in.
		coinTransform.GetComponent<CoinShadowCheck>().HasShadow = forceShadow;
		
		if(obstacleTransform == null)
		{
			return;
		}
		
		Obstacle obstacleScript = obstacleTransform.GetComponent<Obstacle>();
		if(obstacleScript != null)
		{
			obstacleScript.Coin = bonusScript;
		}
	}
	
	/// <summary>
	/// Hearts and the two multiplier bonuses follow one pattern: spawn from the pool at depth 53
	/// just past the right edge, at a random height between BonusMinHeight and BonusMaxHeight above
	/// the floor, with a floor shadow, and draw their own next delay.
	/// </summary>
	private void SpawnHeart()
	{		
		Transform heartBonusTransform = JMHelper.SpawnFromPool("Pool", "Heart");
		// The width comes from the sprite held by SingleScrollable, not from a UISprite on the
		// root object.
		UISprite heartBonusSprite = heartBonusTransform.GetComponent<SingleScrollable>().Sprite;
		heartBonusSprite.depth = 53;		
		float xBonus = Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f + heartBonusSprite.width * 0.5f;
		
		mNextHeartIn = Random.Range(HeartMinTime, HeartMaxTime);
		
		float height = Random.Range(BonusMinHeight, BonusMaxHeight);
		heartBonusTransform.localPosition = new Vector3(xBonus, FloorLevel + height, 0.0f);
		
		Bonus bonusScript = heartBonusTransform.GetComponent<Bonus>();
		bonusScript.PositionShadow(FloorLevelForShadow);
	}
	
	private void SpawnCoinBonus()
	{
		Transform coinBonusTransform = JMHelper.SpawnFromPool("Pool", "CoinsTimesTwo");
		UISprite coinBonusSprite = coinBonusTransform.GetComponent<SingleScrollable>().Sprite;
		coinBonusSprite.depth = 53;		
		float xBonus = Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f + coinBonusSprite.width * 0.5f;		
		
		mNextCoinBonusIn = Random.Range(CoinBonusMinTime, CoinBonusMaxTime);

		float height = Random.Range(BonusMinHeight, BonusMaxHeight);
		coinBonusTransform.localPosition = new Vector3(xBonus, FloorLevel + height, 0.0f);
		
		Bonus bonusScript = coinBonusTransform.GetComponent<Bonus>();
		bonusScript.PositionShadow(FloorLevelForShadow);
	}
	
	private void SpawnDistanceBonus()
	{		
		Transform distanceBonusTransform = JMHelper.SpawnFromPool("Pool", "DistanceTimesTwo");
		UISprite distanceBonusSprite = distanceBonusTransform.GetComponent<SingleScrollable>().Sprite;
		distanceBonusSprite.depth = 53;		
		float xBonus = Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f + distanceBonusSprite.width * 0.5f;
		
		mNextDistanceBonusIn = Random.Range(DistanceBonusMinTime, DistanceBonusMaxTime);
		
		float height = Random.Range(BonusMinHeight, BonusMaxHeight);
		distanceBonusTransform.localPosition = new Vector3(xBonus, FloorLevel + height, 0.0f);
		
		Bonus bonusScript = distanceBonusTransform.GetComponent<Bonus>();
		bonusScript.PositionShadow(FloorLevelForShadow);
	}
	
	/// <summary>
	/// Calling this again while the bonus is active restarts the full six seconds rather than
	/// adding to them.
	/// </summary>
	public void EnableObstacleBonus()
	{
		StopCoroutine("EnableObstacleBonusRoutine");
		StartCoroutine("EnableObstacleBonusRoutine");
	}
	
	private IEnumerator EnableObstacleBonusRoutine()
	{
		mIsObstacleBonusOn = true;
		yield return new WaitForSeconds(6.0f);
		mIsObstacleBonusOn = false;
	}
}
