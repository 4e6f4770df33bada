/*
 * Controls the runner character: its intro run, pickups and hits from tagged trigger colliders,
 * hearts used as extra lives, up to three bonus slots, and death. Start records the starting
 * position as the hidden X and floor Y, and ResetMax returns there. In intro mode Update moves the
 * character and its shadow right by 15 units a frame, jumping at random, and wraps back once it is
 * far off screen. A hit on an obstacle either spends a heart, giving brief invincibility and
 * blinking, or stops the game and plays the death sequence. Jumps go through the Jump component,
 * which must be on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Spine.Unity;

public class Max : SingletonMonoBehaviour<Max> {

    /// <summary>
    /// Local X where the character stands during play; IntroduceMax and Continue move it here.
    /// </summary>
    public const float MAX_POSITION = 350.0f;
    
    public GameObject Shadow;
    public GameObject MaxVisual;
    public bool IsDead = false;
    
    private Transform mCachedTransform;
    private Transform mShadowCachedTransform;

    private float mHiddenPositionX;
    private float mFloorPositionY;

    public int CoinCount;
    /// <summary>
    /// Kept equal to mCurrentHearts.Count: both grow on pickup and shrink together on a hit.
    /// </summary>
    private int mHeartCount = 0;

    private bool mIsInvicible = false;
    private bool mIsCoinBonusOn = false;

    /// <summary>
    /// Step between icons: slot n sits at 50 + HeartSpacing * n, so the third slot is at 250 with
    /// the default 100.
    /// </summary>
    public float HeartSpacing = 100.0f;

    private List<Bonus> mCurrentHearts = new List<Bonus>();

    private Jump mJump;

    private SkeletonAnimation mSkeletonAnimation;

    public bool IsInIntroductionMode = true;

    private float mAnimationTimeScaleOnPause;

    /// <summary>
    /// Three slots, one per bonus type, with null meaning empty; entries are shifted left when a
    /// slot frees up.
    /// </summary>
    private Bonus[] mCurrentBonuses;

	void Start () {
        mCurrentBonuses = new Bonus[3];
        mSkeletonAnimation = MaxVisual.GetComponent<SkeletonAnimation>();

        mJump = GetComponent<Jump>();
        mCachedTransform = transform;
        mShadowCachedTransform = Shadow.transform;
        mHiddenPositionX = mCachedTransform.localPosition.x;
        mFloorPositionY = mCachedTransform.localPosition.y;
    }
	
	void Update () {
        // Skips while the character is more than 1 unit above the floor, so the intro run does not
        // move forward during jumps.
        if (IsDead || GameManager.Instance.GamePaused || mCachedTransform.localPosition.y > mFloorPositionY + 1.0f) {
            return;
        }

        if (IsInIntroductionMode) {
            mCachedTransform.localPosition = new Vector3(mCachedTransform.localPosition.x + 15, mCachedTransform.localPosition.y);
            mShadowCachedTransform.localPosition = new Vector3(mShadowCachedTransform.localPosition.x + 15, mShadowCachedTransform.localPosition.y);
            // Random.Range with ints excludes the upper bound, giving a 1-in-50 chance per frame.
            if (Random.Range(0, 50) == 0) {
                mJump.DoJump();
            }
            // Wraps once X passes 1.5 screen widths converted by the UI root's pixel size
            // adjustment.
            if(mCachedTransform.localPosition.x > Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 1.5f) {
                ResetMax();
            }
        }
    }

    public void Jump() {
        mJump.DoJump();
    }

    public void JumpAnimation() {
        mSkeletonAnimation.state.SetAnimation(0, "jump", true);
    }

    public void RunningAnimation() {
        if (IsDead) {
            return;
        }
        mSkeletonAnimation.state.SetAnimation(0, "running", true);
        mSkeletonAnimation.timeScale = 1.5f;
    }

    public void IntroduceMax(float introductionTime) {
        if (GameManager.Instance.GamePlaying) {
            AudioController.Play("FootSteps");
        }
        // Zero places the character at once; any other value starts the eased move.
        if (introductionTime == 0) {
            mCachedTransform.localPosition = new Vector3(MAX_POSITION, mCachedTransform.localPosition.y);
            mShadowCachedTransform.localPosition = new Vector3(MAX_POSITION, mShadowCachedTransform.localPosition.y);
        }
        else {
            StartCoroutine(IntroduceMaxCoroutine());
        }
    }
    /// <summary>
    /// Each frame covers deltaTime * 3 of the remaining distance (about 5% at 60 fps), so the
    /// distance shrinks geometrically; the loop stops within 1 unit and then snaps.
    /// </summary>
    private IEnumerator IntroduceMaxCoroutine() {
        while(mCachedTransform.localPosition.x < MAX_POSITION - 1) {
            Vector3 from = new Vector3(mCachedTransform.localPosition.x, mCachedTransform.localPosition.y);
            Vector3 to = new Vector3(MAX_POSITION, mCachedTransform.localPosition.y);
            mCachedTransform.localPosition = Vector3.Lerp(from, to, Time.deltaTime * 3.0f);

            Vector3 fromSh = new Vector3(mShadowCachedTransform.localPosition.x, mShadowCachedTransform.localPosition.y);
            Vector3 toSh = new Vector3(MAX_POSITION, mShadowCachedTransform.localPosition.y);
            mShadowCachedTransform.localPosition = Vector3.Lerp(fromSh, toSh, Time.deltaTime * 3.0f);
            yield return null;
        }
        mCachedTransform.localPosition = new Vector3(MAX_POSITION, mCachedTransform.localPosition.y);
        mShadowCachedTransform.localPosition = new Vector3(MAX_POSITION, mShadowCachedTransform.localPosition.y);

    }

    /// <summary>
    /// Restores the starting position and clears coins, hearts, invincibility and death state. It
    /// restarts the running animation, despawns the heart icons, empties the bonus slots and
    /// refreshes the coin label.
    /// </summary>
    public void ResetMax() {
        mCachedTransform.localPosition = new Vector3(mHiddenPositionX, mFloorPositionY, 0);
        mShadowCachedTransform.localPosition = new Vector3(mHiddenPositionX, mShadowCachedTransform.localPosition.y, 0);
        CoinCount = 0;
        mHeartCount = 0;
        mIsInvicible = false;
        IsDead = false;
        mSkeletonAnimation.timeScale = 1.5f;
        mSkeletonAnimation.state.ClearTracks();
        mSkeletonAnimation.skeleton.SetToSetupPose();
        mSkeletonAnimation.state.SetAnimation(0, "running", true);
        AudioController.Play("FootSteps");

        mJump.Reset();

        for(int i = 0; i < mCurrentHearts.Count; i++) {
            mCurrentHearts[i].DespawnObjectAndShadow();
        }
        mCurrentHearts.Clear();
        mCurrentBonuses = new Bonus[3];
        CoinLabelSingleton.Instance.SetCoin(CoinCount);
    }

    public void PauseAnimation() {
        if (GameManager.Instance.GamePaused) {
            return;
        }
        // The paused check stops a second call from saving 0 over the real time scale.
        mAnimationTimeScaleOnPause = mSkeletonAnimation.timeScale;
        mSkeletonAnimation.timeScale = 0;
    }

    public void UnpauseAnimation() {
        Debug.Log("mAnimationTimeScaleOnPause:" + mAnimationTimeScaleOnPause);
        mSkeletonAnimation.timeScale = mAnimationTimeScaleOnPause;
        mSkeletonAnimation.state.ClearTracks();
        mSkeletonAnimation.skeleton.SetToSetupPose();
        mSkeletonAnimation.state.SetAnimation(0, "running", true);
    }

    /// <summary>
    /// Revives at MAX_POSITION with the animation frozen at time scale 0; StartRunning or
    /// UnpauseAnimation sets it moving again.
    /// </summary>
    public void Continue() {
        IsDead = false;
        IntroduceMax(0);
        mSkeletonAnimation.state.ClearTracks();
        mSkeletonAnimation.skeleton.SetToSetupPose();
        mSkeletonAnimation.state.SetAnimation(0, "running", true);
        mSkeletonAnimation.timeScale = 0;
        mJump.Reset();
    }

    public void StartRunning() {
        mSkeletonAnimation.state.SetAnimation(0, "running", true);
        mSkeletonAnimation.timeScale = 1.5f;
    }

    void OnTriggerEnter2D(Collider2D collider) {
        collide(collider);
    }
    /// <summary>
    /// Stay also calls collide, so the handling below runs on every frame of an overlap, not only
    /// on entry.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider) {
        collide(collider);
    }


    private void collide(Collider2D collider) {
        // Obstacles explode on any touch, even when the game is not playing or the character is
        // invincible.
        if (collider.CompareTag("Obstacle")) {
            AudioController.Play("Explosion");
            collider.transform.GetComponent<Obstacle>().Explode();
        }
        if (!GameManager.Instance.GamePlaying) {
            return;
        }
        if (collider.CompareTag("Obstacle") && !mIsInvicible) {
            if (mHeartCount > 0) {
                DestroyLastHeart();
                AudioController.Play("Explosion");
                mHeartCount--;

                // Spawns a separate heart visual that plays the loss effect.
                Transform visual = JMHelper.SpawnFromPool("Pool", "Heart");
                visual.GetComponent<Bonus>().Loose();
                StartCoroutine(MakeMaxInvicible());
                StartCoroutine(MakeMaxBlink());
                
            }
            else {
                // With no heart left, the game stops, Jump launches the character upward and
                // DieBack plays the knockout.
                GameManager.Instance.StopGame();
                mJump.JumpDie();
                StartCoroutine(DieBack());
            }
        }
        else if(collider.CompareTag("Coin")) {
            AudioController.Play("Coin");
            CoinCount++;
            // While the coin bonus is active, each coin counts twice.
            if (mIsCoinBonusOn) {
                CoinCount++;
            }
            collider.GetComponent<Bonus>().Despawn();
            CoinLabelSingleton.Instance.SetCoin(CoinCount);

        }
        else if(collider.CompareTag("Heart")) {
            AudioController.Play("Coin");
            mHeartCount++;
            Bonus bonus = collider.transform.GetComponent<Bonus>();
            mCurrentHearts.Add(bonus);
            // First heart at 50, second at 150 with the default spacing.
            bonus.XOffset = 50 + HeartSpacing * (mHeartCount - 1);
            bonus.Catched();
        }
        else if(collider.CompareTag("CoinBonus")) {
            AudioController.Play("Coin");
            // The string forms of StopCoroutine and StartCoroutine are used together so a new
            // pickup restarts the 3-second window instead of stacking timers.
            StopCoroutine("EnableCoinBonus");
            StartCoroutine("EnableCoinBonus");

            Bonus bonus = collider.transform.GetComponent<Bonus>();
            // If this bonus type is already held, the new pickup takes the old one's slot and X
            // and the old one is despawned; otherwise it goes into the next free slot.
            int index = ContainsBonus(bonus);
            if(index == -1) {
                bonus.XOffset = 50 + HeartSpacing * BonusCount();
                AddBonus(bonus);
            } else {                
                bonus.XOffset = mCurrentBonuses[index].XOffset;
                mCurrentBonuses[index].ForceDespawn();                
                ReplaceBonus(bonus, index);
            }           
            
            bonus.Catched();
            ForceRepositionBonuses();
        }
        else if (collider.CompareTag("DistanceBonus")) {
            AudioController.Play("Coin");
            GameManager.Instance.EnableDistanceBonus();

            Bonus bonus = collider.transform.GetComponent<Bonus>();
            int index = ContainsBonus(bonus);
            if (index == - 1) {
                bonus.XOffset = 50 + HeartSpacing * BonusCount();
                AddBonus(bonus);
            } else {
                bonus.XOffset = mCurrentBonuses[index].XOffset;
                mCurrentBonuses[index].ForceDespawn();
                ReplaceBonus(bonus, index);
            }
            bonus.Catched();
            ForceRepositionBonuses();
        }
        else if (collider.CompareTag("ObstacleBonus")) {
            AudioController.Play("Coin");
            collider.transform.GetComponent<ShouldTransformToCoin>().Active = false;
            ObstacleManager.Instance.EnableObstacleBonus();

            Bonus bonus = collider.transform.GetComponent<Bonus>();
            int index = ContainsBonus(bonus);            
            if(index == - 1) {
                bonus.XOffset = 50 + HeartSpacing * BonusCount();
                AddBonus(bonus);
            }
            else {
                bonus.XOffset = mCurrentBonuses[index].XOffset;
                mCurrentBonuses[index].ForceDespawn();
                ReplaceBonus(bonus, index);
            }
            bonus.Catched();
            ForceRepositionBonuses();
        }
    }
    
    private void DestroyLastHeart() {
        // Removes the most recently collected heart; only called when mHeartCount is above 0.
        mCurrentHearts[mCurrentHearts.Count - 1].ForceDespawn();
        mCurrentHearts.RemoveAt(mCurrentHearts.Count - 1);
    }

    /// <summary>
    /// Invincibility lasts 0.5 s, while the blinking lasts 5 × 0.3 = 1.5 s.
    /// </summary>
    private IEnumerator MakeMaxInvicible() {
        mIsInvicible = true;
        yield return new WaitForSeconds(.5f);
        mIsInvicible = false;
    }
    
    private IEnumerator EnableCoinBonus() {
        mIsCoinBonusOn = true;
        yield return new WaitForSeconds(3.0f);
        mIsCoinBonusOn = false;
    }

    private IEnumerator MakeMaxBlink() {
        for(int i = 0; i < 5; i++) {
            MaxVisual.SetActive(false);
            yield return new WaitForSeconds(.15f);
            MaxVisual.SetActive(true);
            yield return new WaitForSeconds(.15f);
        }    
    }
    /// <summary>
    /// Plays the knockout animation at half speed and sets IsDead, which stops Update. After one
    /// frame, so the death jump has started rising, it drifts the character and shadow left by 5
    /// units a frame until it is back within 1 unit of the floor.
    /// </summary>
    private IEnumerator DieBack() {
        // Stop Audio
        AudioController.Stop("FootSteps");

        // Animation ko
        mSkeletonAnimation.timeScale = .5f;
        mSkeletonAnimation.state.SetAnimation(0, "ko", false);
        IsDead = true;
        yield return null;

        // Then trainé
        while (mCachedTransform.localPosition.y > mFloorPositionY + 1.0f) {
            mCachedTransform.localPosition = new Vector3(mCachedTransform.localPosition.x - 5, mCachedTransform.localPosition.y);
            mShadowCachedTransform.localPosition = new Vector3(mShadowCachedTransform.localPosition.x - 5, mShadowCachedTransform.localPosition.y);
            yield return null;
        }
    }

    /// <summary>
    /// Empties the slot holding this bonus's type, then shifts the remaining entries left.
    /// </summary>
    public void BonusDespaned(Bonus bonus) {
        int index = GetBonus(bonus);
        if(index != -1) {
            RemoveBonus(index);
            RepositionBonuses();
        }        
    }

    private void ForceRepositionBonuses() {
    }

    /// <summary>
    /// A single pass that moves an entry into an empty slot just before it: [A, null, C] becomes
    /// [A, C, null], and C is sent to X 150.
    /// </summary>
    private void RepositionBonuses() {
        for(int i = 0; i < mCurrentBonuses.Length; i++) {
            if (i > 0) {
                if (mCurrentBonuses[i] != null) {
                    if (mCurrentBonuses[i-1] == null) {
                        mCurrentBonuses[i - 1] = mCurrentBonuses[i];
                        mCurrentBonuses[i] = null;
                        mCurrentBonuses[i - 1].GoToX(50 + (HeartSpacing  * (i - 1)));
                    }
                }                
            }            
        }      
    }

    private void RemoveBonus(int index) {
        mCurrentBonuses[index] = null;
    }

    /// <summary>
    /// Matches by BonusType, not by instance, returning the first slot found or -1.
    /// </summary>
    private int GetBonus(Bonus bonus) {
        for (int i = 0; i < mCurrentBonuses.Length; i++) {
            if (mCurrentBonuses[i] != null) {
                if (mCurrentBonuses[i].BonusType == bonus.BonusType) {
                    return i;
                }
            }            
        }
        return -1;
    }

    private void ReplaceBonus(Bonus bonus, int index) {
        mCurrentBonuses[index] = bonus;
    }

    private int ContainsBonus(Bonus bonus) {
        for (int i = 0; i < mCurrentBonuses.Length; i++) {
            if(mCurrentBonuses[i] != null) {
                if(mCurrentBonuses[i].BonusType == bonus.BonusType) {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Fills the first empty slot; when all three are taken, the bonus is not stored.
    /// </summary>
    private void AddBonus(Bonus bonus) {
        for (int i = 0; i < mCurrentBonuses.Length; i++) {
            if (mCurrentBonuses[i] == null) {
                mCurrentBonuses[i] = bonus;
                break;
            }
        }
        
    }

    private int BonusCount() {
        int count = 0;
        for (int i = 0; i < mCurrentBonuses.Length; i++) {
            if (mCurrentBonuses[i] != null) {                
                    count++;
                
            }
        }
        return count;
    }

}
