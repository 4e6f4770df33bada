/*
 * Pauses the game through GameManager when this button is clicked.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour
{
	void OnClick()
	{
		GameManager.Instance.PauseGame();
	}
}
