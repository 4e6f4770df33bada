using UnityEngine;

/// <summary>
/// Toggles sound effects and tints the button; Awake is called again to refresh the colour.
/// </summary>
public class SoundButton : MonoBehaviour
{
	public UISprite ThisButton;
	public Color DisabledColor;
	
    void Awake()
    {
		if(SingletonMonoBehaviour<Params>.Instance.SoundEnabled)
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
        SingletonMonoBehaviour<Params>.Instance.SoundEnabled = !SingletonMonoBehaviour<Params>.Instance.SoundEnabled;
        
        Awake();
    }
}
