/*
 * Advances a static frame index every Speed seconds; CoinSprite instances read it to choose their
 * sprite.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
	public static int CurrentSpriteIndex = 0;
	
	public float Speed;
	public int SpriteCount = 8;
	private float mTimer;
	
	void Update()
	{
		mTimer += Time.deltaTime;
		if(mTimer >= Speed)
		{
			// Subtracting Speed keeps the leftover time. Past SpriteCount (8 by default) the index
			// wraps to 1, so after the first step it cycles through 1 to 8.
			mTimer -= Speed;
			CurrentSpriteIndex++;
			
			if(CurrentSpriteIndex > SpriteCount)
			{
				CurrentSpriteIndex = 1;
			}
		}
	}
}
