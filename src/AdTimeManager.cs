/*
 * Adds each frame's time to a static timer and raises a static flag once it passes TimeBeforeAd
 * seconds. Setting the flag to false through the property also restarts the timer.
 */
using UnityEngine;

public class AdTimeManager : MonoBehaviour {

    private static float _timer = 0;
    private static bool _timeToShowAd;
    public static bool TimeToShowAd {
        get { return _timeToShowAd; }
        set {
            if (value == false)
                _timer = 0;
            _timeToShowAd = value;
        }
    }
    public float TimeBeforeAd = 60;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    void Update()
    {
        _timer += Time.deltaTime;

        // The comparison is strict, so with TimeBeforeAd 60 the flag rises on the first frame
        // after 60 s.
        if(_timer > TimeBeforeAd && !TimeToShowAd)
            _timeToShowAd = true;
    }
}
