/*
 * Toggles music through Params and tints the button white when music is on, or DisabledColor when
 * it is off.
 */
using UnityEngine;

public class MusicButton : MonoBehaviour
{
	public UISprite ThisButton;
	public Color DisabledColor;

    void Awake()
    {
		if(Params.Instance.MusicEnabled)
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
        Params.Instance.MusicEnabled = !Params.Instance.MusicEnabled;
        
        // Awake is reused here to refresh the tint after the toggle.
        Awake();
    }
}
