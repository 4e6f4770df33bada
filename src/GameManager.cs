/*
 * Runs a round of play. Awake preloads an interstitial and a video and ties the music to video-ad
 * events. StartGame resets score and speed. While playing, Update builds the distance score and
 * raises scrolling speed in a straight line from min to max. PauseGame and StopGame save the speed
 * and set it to zero; UnpauseGame and ContinueGame run a 3-2-1 countdown coroutine that restores
 * the speed and resumes Max. StopGame also saves a new best score with ES2. Both coroutines are
 * started by string name, which is what lets StopCoroutine with that same name cancel them.
 */
using UnityEngine;
using System.Collections;

public class GameManager : SingletonMonoBehaviour <GameManager>
{
    // DATA
    private bool mGamePlaying = false;
    public bool GamePlaying
    {
        get{ return mGamePlaying; }
        // The private setter is empty, so assignments through the property are ignored; the class
        // writes mGamePlaying directly.
        private set{}
    }

    private bool mGamePaused = false;
    public bool GamePaused
    {
        get { return mGamePaused; }
        private set { }
    }

    private float mScore = 0;
    
    [HideInInspector]
    public float ScrollingSpeed = 0;
    public float MinScrollingSpeed;
    public float MaxScrollingSpeed;
    public float TimeToGetToMaxScrollingSpeed;
    private float mScrollingSpeedSavedOnPause;

    /// <summary>
    /// Static shortcut to the singleton's ScrollingSpeed for code that has no GameManager
    /// reference.
    /// </summary>
    public static float SCROLLING_SPEED
    {
        get
        {
            return GameManager.Instance.ScrollingSpeed;
        }
        set
        {
            GameManager.Instance.ScrollingSpeed = value;
        }
    }

    [HideInInspector]
    public int Score;
    public float ScoreMultiplier = 0.005f;
    public int NumberOfContinue = 0;

    private float mElapsedTimeSinceGameStarted = 0;
	public bool ScrollingEnabled = true;
	
	/// <summary>
	/// Stays at 1 normally and becomes 2 while EnableDistanceBonusRoutine runs.
	/// </summary>
	private float mDistanceBonusFactor = 1.0f;

    void FBInitDelegate() {
        Debug.Log("FB init delegate");
    }


    void Awake()
    {
        Application.targetFrameRate = 60;
        AdCore.Instance.FetchInterstitial();
        AdCore.Instance.FetchVideo();


        // Handlers attach to static AAdProvider events, so they react to whichever provider raises
        // them.
        AAdProvider.FinishedVideoAdEvent += AAdProvider_FinishedVideoAdEvent;
        AAdProvider.ShowVideoEvent += AAdProvider_ShowVideoEvent;
        AAdProvider.FailToShowVideoEvent += AAdProvider_FailToShowVideoEvent;
    }

    /// <summary>
    /// When a video fails to show, the main music restarts, but only if the player has music
    /// enabled.
    /// </summary>
    void AAdProvider_FailToShowVideoEvent(string obj)
    {
        if(Params.Instance.MusicEnabled)
        {
            AudioController.EnableMusic(true);
            AudioController.PlayMusic("MainMusic");
            Params.Instance.MusicEnabled = true;
        }
    }

    /// <summary>
    /// Music stops while a video plays, but only if music is enabled.
    /// </summary>
    void AAdProvider_ShowVideoEvent(string obj)
    {
        if(Params.Instance.MusicEnabled)
            AudioController.StopMusic();
    }

    /// <summary>
    /// Restores the main music after a video finishes, the same way as on a failed show.
    /// </summary>
    void AAdProvider_FinishedVideoAdEvent(string arg1, int arg2)
    {
        if (Params.Instance.MusicEnabled)
        {
            AudioController.EnableMusic(true);
            AudioController.PlayMusic("MainMusic");
            Params.Instance.MusicEnabled = true;
        }
    }


    void Start() {
        // Speed stays at zero until StartGame sets it to MinScrollingSpeed.
        ScrollingSpeed = 0;
        FB.Init(FBInitDelegate);
    }

	// Update is called once per frame
	void Update () {
      if(mGamePlaying){
        // Distance score grows with speed, frame time, ScoreMultiplier and the bonus factor. For
        // example, speed 200 at 0.005 over one 1/60 s frame adds about 0.0167, and twice that
        // during a distance bonus.
        mScore += SCROLLING_SPEED * Time.deltaTime * ScoreMultiplier * mDistanceBonusFactor;
        // Only the displayed Score is truncated. mScore keeps the fraction, so small per-frame
        // gains still add up, and coins are added fresh each frame.
        Score = (int)(mScore) + Max.Instance.CoinCount;
        
        ScoreLabelSingleton.Instance.SetScore(Score);

        mElapsedTimeSinceGameStarted += Time.deltaTime;
        // Speed ramps in a straight line: with min 100, max 300 and 60 s to max, 15 s in gives 100
        // + 200 × 0.25 = 150. A ramp time of 0 never enters this branch, so speed goes straight to
        // max.
        if (mElapsedTimeSinceGameStarted < TimeToGetToMaxScrollingSpeed)
        {
            float speedDifferential = MaxScrollingSpeed - MinScrollingSpeed;
            ScrollingSpeed = MinScrollingSpeed + speedDifferential * (mElapsedTimeSinceGameStarted / TimeToGetToMaxScrollingSpeed);
        }
        else {
            ScrollingSpeed = MaxScrollingSpeed;
        }
      }
	}

    public void ShareOnFacebook()
    {
        FacebookUtils.Share(Score);
    }

    public void StartGame()
    {
        Params.Instance.MusicEnabled = Params.Instance.MusicEnabled;

        mScore = 0;
        Score = 0;
        NumberOfContinue = 0;
        mGamePlaying = true;
        ScrollingSpeed = MinScrollingSpeed;
        mElapsedTimeSinceGameStarted = 0;
        ObstacleManager.Instance.Reset();
        Screens.Instance.PauseBtn.SetActive(true);
    }

    public void PauseGame()
    {
        // Stops a countdown in progress; otherwise it would set play back on and undo this pause.
        StopCoroutine("UnpauseCoroutine");
        Screens.Instance.PauseScreenLabel.gameObject.SetActive(false);
        AudioController.Stop("FootSteps");
        mGamePlaying = false;
        // UnpauseCoroutine restores the speed saved here.
        mScrollingSpeedSavedOnPause = ScrollingSpeed;
        ScrollingSpeed = 0;
        Max.Instance.PauseAnimation();
        mGamePaused = true;
    }

    /// <summary>
    /// mGamePaused stays true until the countdown ends.
    /// </summary>
    public void UnpauseGame()
    {
        Max.Instance.IntroduceMax(1.0f);
        StartCoroutine("UnpauseCoroutine", false);
    }

    /// <summary>
    /// No speed is saved here, so the countdown restores the speed StopGame saved when the run
    /// ended. It also resumes with StartRunning rather than UnpauseAnimation.
    /// </summary>
    public void ContinueGame()
    {
        mGamePaused = true;
        Screens.Instance.PauseBtn.SetActive(true);
        Max.Instance.Continue();
        StartCoroutine("UnpauseCoroutine", true);
    }

    public void StopGame()
    {
      mGamePlaying = false;
      mScrollingSpeedSavedOnPause = ScrollingSpeed;
      ScrollingSpeed = 0;
      Screens.Instance.ShowGameOverScreen();
      
        // The best score is read from the ES2 key "bestScore", or is 0 if the key is missing. Only
        // a strictly higher score replaces it, so a score of 500 against a best of 500 leaves it
        // as it is.
        int bestScore = 0;
        if (ES2.Exists("bestScore"))
        {
            bestScore = ES2.Load<int>("bestScore");
        }
        
        if (Score > bestScore)
        {
            ES2.Save(Score, "bestScore");
            bestScore = Score;
        }
        
        BestScoreLabelSingleton.Instance.SetScore(bestScore);
      
      // Vibration follows the sound setting.
      if(Params.Instance.SoundEnabled)
          Handheld.Vibrate();
    }

    /// <summary>
    /// Returns every pooled object and resets Max; score and speed are reset later by StartGame.
    /// </summary>
    public void ResetGame()
    {
      mGamePaused = false;
      JMHelper.DespawnAll("Pool");
      Max.Instance.ResetMax();
    }

    /// <summary>
    /// Shows 3, 2 and 1 one second apart, each scaling from 2 to 1 and fading to 0.6 over 1.1 s,
    /// then shows GO! and resumes play.
    /// </summary>
    IEnumerator UnpauseCoroutine(bool fromContinue = false)
    {
        Screens.Instance.PauseScreenLabel.gameObject.SetActive(true);

        for (int i = 3; i > 0; --i)
        {
            Screens.Instance.PauseScreenLabel.transform.localScale = new Vector3(2, 2);
            Screens.Instance.PauseScreenLabel.alpha = 1f;
            TweenAlpha.Begin(Screens.Instance.PauseScreenLabel.gameObject, 1.1f, 0.6f);
            TweenScale.Begin(Screens.Instance.PauseScreenLabel.gameObject, 1.1f, Vector3.one).method = UITweener.Method.Linear;
            Screens.Instance.PauseScreenLabel.text = "" + i;
            yield return new WaitForSeconds(1);
        }
        Screens.Instance.PauseScreenLabel.alpha = 1;
        Screens.Instance.PauseScreenLabel.text = "GO !";
        Screens.Instance.PauseScreenLabel.transform.localScale = Vector3.one*0.1f;
        Screens.Instance.PauseScreenLabel.alpha = 1f;
        TweenAlpha.Begin(Screens.Instance.PauseScreenLabel.gameObject, 1.1f, 0f);
        TweenScale.Begin(Screens.Instance.PauseScreenLabel.gameObject, 0.5f, Vector3.one * 1.5f).method = UITweener.Method.BounceIn;

        // Play resumes as GO! appears, while its animation still runs; the final second only waits
        // to hide the label.
        mGamePlaying = true;
        mGamePaused = false;

        // Footsteps restart only if Max is on the ground.
        if (Jump.Instance.IsGrounded)
        {
            AudioController.Play("FootSteps");
        }

        ScrollingSpeed = mScrollingSpeedSavedOnPause;
        if (fromContinue)
        {
            Max.Instance.StartRunning();
          
        }
        else
        {
            Max.Instance.UnpauseAnimation();
        }

        yield return new WaitForSeconds(1);

        Screens.Instance.PauseScreenLabel.gameObject.SetActive(false);
    }

	/// <summary>
	/// Stopping first keeps a single routine in charge of the factor, so an earlier routine's end
	/// cannot reset it to 1 too soon.
	/// </summary>
	public void EnableDistanceBonus(){
		StopCoroutine("EnableDistanceBonusRoutine");
		StartCoroutine("EnableDistanceBonusRoutine");
	}
	/// <summary>
	/// Doubles the distance score rate for 3 seconds; a new call restarts the 3 seconds.
	/// </summary>
	IEnumerator EnableDistanceBonusRoutine(){
		mDistanceBonusFactor = 2f;
		
		yield return new WaitForSeconds(3f);
		
		mDistanceBonusFactor = 1f;
	}
}
