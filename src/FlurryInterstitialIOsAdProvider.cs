/*
 * Empty AAdProvider: Init, Fetch and Show do nothing.
 */
using UnityEngine;

public class FlurryInterstitialIOsAdProvider : AAdProvider {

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
