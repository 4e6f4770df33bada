/*
 * Asks AdCore for a video ad as soon as the object starts.
 */
using UnityEngine;

public class AdVideoFetcher : MonoBehaviour {

    void Start()
    {
        AdCore.Instance.FetchVideo();
    }
}
