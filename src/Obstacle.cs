/*
 * Explodes an obstacle and, in a chain, its linked neighbours. Each neighbour that has not
 * exploded is told to explode 0.2 s later than the previous one. Once its own delay passes, the
 * obstacle returns to the pool, drops any carried coin's shadow to the floor, and spawns a ground
 * or air explosion.
 */
using UnityEngine;
using System.Collections;

public class Obstacle : MonoBehaviour {

    public bool IsOnTheFloor;
    public Obstacle[] NearByObstacles;

    public bool HasExploded;

    public Bonus Coin;

    public float RollingSpeed = 10;
    public float FlyingSpeed = 10;

    public float SpecialObstacleXToMove = 700;
	
    void Awake () {
        NearByObstacles = new Obstacle[2];
    }

    void OnEnable() {
        // Pooled objects are reused, so the flag is cleared each time the object is enabled.
        HasExploded = false;
    }
    
	public void Explode(float seconds = 0) {
        HasExploded = true;

        // Called with 0: the first neighbour explodes at 0.2 s and the second at 0.4 s; a
        // neighbour called with 0.2 passes 0.4 and 0.6 on to its own neighbours.
        float delay = seconds + 0.2f;
        for(int i = 0; i < NearByObstacles.Length; i++) {
            if(NearByObstacles[i] != null) {
                // HasExploded is set before recursing, so two linked obstacles do not trigger each
                // other endlessly.
                if (!NearByObstacles[i].HasExploded) {
                    NearByObstacles[i].Explode(delay);
                    delay += 0.2f;
                }
            }            
        }

        StartCoroutine(ExplodeIn(seconds));
    }

    IEnumerator ExplodeIn(float seconds) {
        yield return new WaitForSeconds(seconds);
        NearByObstacles[0] = null;
        NearByObstacles[1] = null;
        JMHelper.Despawn("Pool", transform);
        if (Coin != null) {
            Coin.PositionShadow(ObstacleManager.Instance.FloorLevelForShadow);
            Coin = null;
        }
        if (IsOnTheFloor) {
            var particle = JMHelper.SpawnFromPool("Pool", "GroundExplosion");
            // Ground explosions appear 60 units below the obstacle.
            particle.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 60);
        }
        else {
            var particle = JMHelper.SpawnFromPool("Pool", "SmallExplosionAlt");
            particle.localPosition = transform.localPosition;
        }
    }
}
