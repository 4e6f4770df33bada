/*
 * On later launches, skips the tap prompt by switching panels automatically one second after this
 * object is enabled. The first-launch flag is read from ES2 storage and counts as true when it is
 * absent. It is saved as false straight away, so only the very first enable counts as the first
 * time.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DirectPlayIfSecondGame : MonoBehaviour
{
	public GameObject TapToPlayLabel;
	public SwitchPanel Switch;
	
	public bool Debug = true;

	void OnEnable()
	{
		UISingleton.Instance.TapToPlayLabel.text = "Tap to jump";
		
		bool firstTimePlaying = true;
		
		if(ES2.Exists("isFirstTimePlaying"))
		{
			firstTimePlaying = ES2.Load<bool>("isFirstTimePlaying");
		}
		
		ES2.Save(false, "isFirstTimePlaying");
		
		// Auto start also needs Debug to be false. With its default of true, the prompt always
		// stays.
		if(!firstTimePlaying && !Debug)
		{
			TweenAlpha.Begin(TapToPlayLabel, 0.0f, 0.0f);
			StartCoroutine(StartGame());
		}
	}

	private IEnumerator StartGame()
	{
		yield return new WaitForSeconds(1.0f);
		
		// If the object was disabled during the one-second wait, no switch happens.
		if(gameObject.activeInHierarchy)
		{
			Switch.Switch();			
		}
	}
}
