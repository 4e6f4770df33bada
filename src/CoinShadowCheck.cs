/*
 * While the obstacle bonus is on, moves the bonus's shadow to height 10000 once if no shadow is
 * flagged. Re-enabling the object resets that once-only latch.
 */
using UnityEngine;

public class CoinShadowCheck : MonoBehaviour {
	
	public Bonus bonus;
	public bool Active = true;
	public bool HasShadow = true;
	
	void OnEnable(){
		Active = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(ObstacleManager.Instance.IsObstacleBonusOn)	{
			if(Active)
			{
				if(!HasShadow)
				{
					bonus.PositionShadow(10000f);
					Active = false;
				}
			}
		}
	}
}
