/*
 * Each frame while the obstacle bonus is on and Active is true, swaps this pooled object for a
 * pooled coin at its position, then despawns itself.
 */
using UnityEngine;

public class ShouldTransformToCoin : MonoBehaviour {
	public bool	HasShadow;
	public bool Active = true;

	void OnEnable() {
		Active = true;
	}
	void Update () {
		if (ObstacleManager.Instance.IsObstacleBonusOn && Active) {
			Transform coin = JMHelper.SpawnFromPool("Pool", "Coin");
			coin.position = transform.position;
			
			float floorLevel = ObstacleManager.Instance.FloorLevelForShadow;
			if (!HasShadow) {
				// Objects without a shadow pass a very large floor level to PositionShadow
				// instead.
				floorLevel = 1000000f;
			}
			coin.GetComponent<Bonus>().PositionShadow(floorLevel);
			JMHelper.Despawn("Pool", transform);
		}
	}
}
