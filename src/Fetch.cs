/*
 * Asks AdCore for an interstitial as soon as the object starts.
 */
using UnityEngine;

public class Fetch : MonoBehaviour {

    void Start()
    {
        AdCore.Instance.FetchInterstitial();
    }
}
