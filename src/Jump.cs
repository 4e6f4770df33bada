/*
 * Runs a vertical jump on this object's local Y, using the Y read in Start as ground level. Update
 * first sizes and fades the shadow by height, then, unless the game is paused, turns a left click
 * outside the top-left corner into DoJump. While a jump is active it moves the object by its
 * velocity and slows it, until the object drops below ground level; there it snaps back and clears
 * the jump state. DoJump allows two jumps per airborne phase, and the second replaces the velocity
 * rather than adding to it. Start must run before Update because the cached transforms are set
 * there.
 */
using UnityEngine;

public class Jump : SingletonMonoBehaviour<Jump> {

    public float JumpForce;
    public float JumpDeceleration;
	/// <summary>
	/// Scales the second jump: with JumpForce 10 and the default .8, the second click sets the
	/// velocity to 8.
	/// </summary>
	public float SecondJumpMultiplicator = .8f;

    public UIWidget Shadow;
    public float ShadowGrowFactor;
    public float ShadowAlphaFactor;

    /// <summary>
    /// Number of jumps since the last landing; DoJump ignores clicks once it reaches 2.
    /// </summary>
    private int mClickCount = 0;
    
    private float mVerticalVelocity = 0.0f;
	/// <summary>
	/// Ground Y read in Start; the landing check, IsGrounded and the shadow all measure height from
	/// it.
	/// </summary>
	private float mYCache;
	private bool mJumping = false;

    private Transform mCachedTransform;
    private Transform mShadowCachedTransform;

    /// <summary>
    /// Extra shadow scale used during the death jump; JumpDie sets it to .2 and Reset sets it to 0.
    /// </summary>
    private float mShadowDeadScale;
    
    public bool IsGrounded {
		get { return mCachedTransform.localPosition.y <= mYCache; }         
        private set{}
    }
	
	void Start () {
		mCachedTransform = this.transform;
        mYCache = mCachedTransform.localPosition.y;
        mShadowCachedTransform = Shadow.transform;
    }
	
	void Update () {
		// Shadow post-processing
        float yDiff = mCachedTransform.localPosition.y - mYCache;
        // Shadow grows and fades linearly with height: with yDiff 100 and ShadowGrowFactor 0.01,
        // both axes scale to 2 (plus the dead scale). This runs before the pause check, so the
        // shadow still follows while paused.
        float xzScale = yDiff * ShadowGrowFactor;
        mShadowCachedTransform.localScale = new Vector3(1 + xzScale + mShadowDeadScale, 1 + xzScale + mShadowDeadScale);
        Shadow.alpha = 1.0f - yDiff * ShadowAlphaFactor;

        if (GameManager.Instance.GamePaused) {
            return;
        }

        if (Input.GetMouseButtonDown(0) && IsNotTouchingPauseBtn() && GameManager.Instance.GamePlaying) {
            DoJump();
        }
        
		if (mJumping) {
			// Update position
			mCachedTransform.localPosition += new Vector3(0.0f, mVerticalVelocity * Time.deltaTime, 0.0f);
            
            // Update velocity
            mVerticalVelocity -= JumpDeceleration * JumpDeceleration * Time.deltaTime;
            
            // Handle ground collision
			if(mCachedTransform.localPosition.y < mYCache) {
                if (!Max.Instance.IsDead) {
                    AudioController.Play("FootSteps");
                }
				mVerticalVelocity = 0.0f;
				mJumping = false;
				mClickCount = 0;
				mCachedTransform.localPosition = new Vector3(mCachedTransform.localPosition.x, mYCache, 0.0f);
                // Only here is mClickCount reset, so the double-jump budget refills only on
                // landing.
                Max.Instance.RunningAnimation();
			}
		}   
    }
    
    public void DoJump() {
        if(mClickCount < 2) {
            AudioController.Stop("FootSteps");
			AudioController.Play("Jump");
			mJumping = true;
            mClickCount++;
			// The first jump switches to the jump animation and may change the tap-to-play hint;
			// the second jump instead closes the tap-to-play screen if it is showing.
			if(mClickCount == 1) {
                mVerticalVelocity = JumpForce;
                Max.Instance.JumpAnimation();
                if (UISingleton.Instance.TapToPlayScreen.gameObject.activeInHierarchy && !UISingleton.Instance.PreventMaxToJump) {
                    UISingleton.Instance.TapToPlayLabel.text = "Double tap to jump higher";
                }
            }
		   	else {
                if (UISingleton.Instance.TapToPlayScreen.gameObject.activeInHierarchy) {
                    UISingleton.Instance.TapToPlayScreen.Switch();                    
                }
                mVerticalVelocity = JumpForce * SecondJumpMultiplicator;
            }
		}
    }

	/// <summary>
	/// Launches the death jump at full JumpForce without touching mClickCount.
	/// </summary>
	public void JumpDie(){
		mJumping = true;
        mVerticalVelocity = JumpForce;
        mShadowDeadScale = .2f;
	}
    public void Reset() {
        mShadowDeadScale = 0;
    }

    private bool IsNotTouchingPauseBtn() {
        // Normalised click position: on a 1000x600 screen, a click at (100, 500) gives x 0.1 and y
        // 0.83, which is inside the excluded top-left area, so no jump happens.
        float x= Input.mousePosition.x /Screen.width;
        float y=  Input.mousePosition.y /Screen.height;
        if (x < 0.15f && y > 0.75f) {
            return false;
        }
        return true;
    }
}
