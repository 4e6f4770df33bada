/*
 * Keeps Max in introduction mode every frame while this screen is active, and turns the mode off
 * when the screen is disabled.
 */
using UnityEngine;

public class IntroScreen : MonoBehaviour
{
	void Update()
	{
		Max.Instance.IsInIntroductionMode = true;
	}
	
	void OnDisable()
	{
		Max.Instance.IsInIntroductionMode = false;
	}
}
