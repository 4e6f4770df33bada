/*
 * Removes this object once it has been clicked. A click saves an ES2 flag, and Awake destroys the
 * object whenever that flag exists.
 */
using UnityEngine;

public class ShowIfAppGratis : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(ES2.Exists("AppGratisShown")){
				Destroy(this.gameObject);
		}
	}
	
	void OnClick()
	{
		ES2.Save(true, "AppGratisShown");
		Destroy(this.gameObject);
	}
}
