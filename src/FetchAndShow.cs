/*
 * The first instance waits TimeBeforeShow seconds, fetches and shows an interstitial, then
 * destroys itself. Later instances destroy themselves in Start, because the static flag is never
 * cleared.
 */
using UnityEngine;

public class FetchAndShow : MonoBehaviour {
      static bool firstInit = false;
    // Use this for initialization
    void Start () {
          if(!firstInit)
          {
                firstInit = true;
          }
          else
          {
                DestroyImmediate(gameObject);
          }
    }

    public float TimeBeforeShow = 0.4f;
    private float _timer;
    // Update is called once per frame
    void Update () {
        if(_timer < TimeBeforeShow)
        {
            _timer += Time.deltaTime;
            if (_timer >= TimeBeforeShow)
            {
                AdCore.Instance.FetchAndShowInterstitial();
                // Destroying right after the call keeps the timer branch from running again.
                DestroyImmediate(gameObject);
            }
        }
	}
}
