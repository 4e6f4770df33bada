/*
 * Toggles sound effects through Params and tints the button white when they are on, or
 * DisabledColor when they are off.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
	public UISprite ThisButton;
	public Color DisabledColor;
	
    void Awake()
    {
		if(Params.Instance.SoundEnabled)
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
        Params.Instance.SoundEnabled = !Params.Instance.SoundEnabled;
        
        // Re-running Awake refreshes the tint after the toggle.
        Awake();
    }
}
