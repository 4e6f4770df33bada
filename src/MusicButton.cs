using UnityEngine;

/// <summary>
/// Toggles music and tints the button; Awake is called again to refresh the colour.
/// </summary>
public class MusicButton : MonoBehaviour
{
	public UISprite ThisButton;
	public Color DisabledColor;

    void Awake()
    {
		if(SingletonMonoBehaviour<Params>.Instance.MusicEnabled)
		{
			ThisButton.color = Color.white;
		}
		else
		{
			ThisButton.color = DisabledColor;
		}
    }

    void OnClick()
    {
        SingletonMonoBehaviour<Params>.Instance.MusicEnabled = !SingletonMonoBehaviour<Params>.Instance.MusicEnabled;
        
        Awake();
    }
}
