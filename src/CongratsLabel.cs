/*
 * Pops up a message when the running score first crosses one of several thresholds, then fades it
 * out three seconds later. Update compares the current score with the previous frame's score to
 * detect a crossing. PopUp sets the text and restarts the timer, and Disappear fades the label.
 * Alpha is forced to zero at once on start, enable, disable and pause.
 */
using UnityEngine;

public class CongratsLabel : SingletonMonoBehaviour<CongratsLabel>
{
	private UILabel mLabel;
	private int mLastScore;
	private float mTimer = 0.0f;
	private bool mToDisappear = false;
	
	void Awake()
	{
		mLabel = GetComponent<UILabel>();
	}

	void Start()
	{
		TweenAlpha.Begin(gameObject, 0.0f, 0.0f);
	}
	
	void Update()
	{
		int score = GameManager.Instance.Score;
		
		// A threshold counts as crossed when last frame's score was below it and this frame's is
		// at or above it; for example 249 then 251 shows the first message. Only the first
		// matching branch fires in a frame.
		if(score >= 250 && mLastScore < 250)
		{
			PopUp("Stay focused");
		}
		else if(score >= 1500 && mLastScore < 1500)
		{
			PopUp("Ahah not too bad");
		}
		else if(score >= 1000 && mLastScore < 1000)
		{
			PopUp("Whaou 1000m !");
		}
		else if(score >= 2500 && mLastScore < 2500)
		{
			PopUp("It's insane 2500m !");
		}
		else if(score >= 5000 && mLastScore < 5000)
		{
			PopUp("Jumping King 5000m !");
		}
		
		mLastScore = score;
		
		// The three-second countdown starts again on each PopUp, so a new message gets its full
		// display time before the one-second ease-out fade.
		if(mToDisappear)
		{
			mTimer += Time.deltaTime;
			if(mTimer > 3.0f)
			{
				mToDisappear = false;
				Disappear();
			}
		}
	}
	
	public void PopUp(string message)
	{
		mLabel.text = message;
		TweenAlpha.Begin(gameObject, 0.8f, 1.0f);
		// Scale snaps to zero first, so the bounce always grows from nothing, even while a
		// previous message is still showing.
		TweenScale.Begin(gameObject, 0.0f, Vector3.zero);
		TweenScale.Begin(gameObject, 0.7f, Vector3.one).method = UITweener.Method.BounceIn;
		
		mTimer = 0.0f;
		mToDisappear = true;
	}
	
	private void Disappear()
	{
		TweenAlpha.Begin(gameObject, 1.0f, 0.0f).method = UITweener.Method.EaseOut;
	}

	void OnApplicationPause(bool pauseStatus)
	{
		TweenAlpha.Begin(gameObject, 0.0f, 0.0f);
	}
	
	void OnDisable()
	{
		TweenAlpha.Begin(gameObject, 0.0f, 0.0f);
	}
	
	void OnEnable()
	{
		TweenAlpha.Begin(gameObject, 0.0f, 0.0f);
	}
}
