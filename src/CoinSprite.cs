/*
 * Keeps a coin sprite in step with the shared animation frame that SpriteManager advances, using
 * the sprite named "coin" followed by the current index.
 */
using UnityEngine;

public class CoinSprite : MonoBehaviour
{
	public UISprite Sprite;
	
	private int mCurrentSpriteIndex;
	
    void Awake()
    {
		Sprite.spriteName = "coin"+SpriteManager.CurrentSpriteIndex.ToString();
		mCurrentSpriteIndex = SpriteManager.CurrentSpriteIndex;
    }
	
	/// <summary>
	/// Polls the shared static index every frame and reassigns the sprite name only when the index
	/// has changed since it was last applied.
	/// </summary>
	void Update()
	{
		if(SpriteManager.CurrentSpriteIndex != mCurrentSpriteIndex)
		{
			Sprite.spriteName = "coin"+SpriteManager.CurrentSpriteIndex.ToString();
			mCurrentSpriteIndex = SpriteManager.CurrentSpriteIndex;
		}
	}
}
