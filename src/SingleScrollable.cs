/*
 * Scrolls a pooled object to the left at GameManager's scrolling speed times Multiplier, and
 * returns it to the pool once it has fully left the screen. Flying objects that are at or left of
 * XToFly also ease toward a height of zero. Movement stops whenever GameManager disables scrolling
 * or Active is false.
 */
using UnityEngine;

public class SingleScrollable : MonoBehaviour
{
	public UISprite Sprite;
    public float Width;
	public float Multiplier = 1.0f;
	public bool Active = true;

	private float mDespawnPosition;
	private Transform mCachedTransform;
	private ParticleSystem mParticle;

    public float XToFly = 300;
    public bool Flying = false;
    public bool Rolling = false;
    private float mLastX;

    void OnEnable()
    {
        // Pooled objects are reused, so any rotation left from an earlier use is cleared each time
        // the object is enabled.
        transform.rotation = Quaternion.identity;
    }

    void Start()
    {
        if (Sprite != null)
        {
            // Mirrors the spawn x used by ObstacleManager: half the scaled screen width plus half
            // the sprite width, negated. Unity runs Start once per object, so a reused object
            // keeps its first value.
            mDespawnPosition = -Sprite.width * 0.5f - Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f;
        }
        else
        {
            // Width is used when no sprite is assigned.
            mDespawnPosition = -Width * 0.5f - Screen.width * UISingleton.Instance.Root.pixelSizeAdjustment * 0.5f;
        }
		
		mCachedTransform = transform;
		mParticle = GetComponent<ParticleSystem>();
	}

	void Update()
	{
        if (GameManager.Instance.ScrollingEnabled && Active)
        {
            if (Flying && transform.localPosition.x <= XToFly)
            {
                mCachedTransform.localPosition -= new Vector3(Multiplier * GameManager.SCROLLING_SPEED * Time.deltaTime, 0.0f, 0.0f);
                // Example of the blend factor: if SCROLLING_SPEED were 500 at 60 fps, 500 × 0.003
                // × 0.0167 ≈ 0.025, so the object moves about 2.5% of its remaining height per
                // frame. z is also pulled toward 0.
                mCachedTransform.localPosition = Vector3.Lerp(mCachedTransform.localPosition, new Vector3(mCachedTransform.localPosition.x, 0, 0), GameManager.SCROLLING_SPEED * 0.003f * Time.deltaTime);
            }
            else
            {
                mCachedTransform.localPosition -= new Vector3(Multiplier * GameManager.SCROLLING_SPEED * Time.deltaTime, 0.0f, 0.0f);
            }

            if (mCachedTransform.localPosition.x < mDespawnPosition)
            {
                if (mParticle != null)
                {
                    mParticle.Stop();
                }

                JMHelper.Despawn("Pool", mCachedTransform);
            }

            mLastX = transform.localPosition.x;
        }
	}
}
