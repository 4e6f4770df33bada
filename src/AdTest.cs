/*
 * Debug overlay with two on-screen buttons that ask AdCore to fetch or to show an interstitial.
 */
using UnityEngine;

public class AdTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Keeps this object, and so the buttons, alive across scene loads.
        DontDestroyOnLoad(this);
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 300, 100), "Fetch Interstitial"))
        {
            AdCore.Instance.FetchInterstitial();
        }

        if (GUI.Button(new Rect(0, 100, 300, 100), "Show Interstitial"))
        {
            AdCore.Instance.ShowInterstitial();
        }
    }
}
