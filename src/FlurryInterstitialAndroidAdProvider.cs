using UnityEngine;
#if !UNITY_IPHONE || UNITY_EDITOR
using FlurryPlugin;
#endif

public class FlurryInterstitialAndroidAdProvider : AAdProvider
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
