/*
 * AAdProvider with empty Init, Fetch and Show; calls do nothing.
 */
using UnityEngine;

public class FlurryInterstitialAndroidFakeVideoAdProvider : AAdProvider
{
    public override void Init(int priority)
    {
    }

    public override void Fetch()
    {
    }

    public override void Show()
    {
    }
}
