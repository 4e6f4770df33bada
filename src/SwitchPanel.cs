using UnityEngine;

/// <summary>
/// Hides the panel that holds this component and shows Panel in its place.
/// </summary>
public class SwitchPanel : MonoBehaviour
{
	public GameObject Panel;

	public void Switch()
	{
		gameObject.SetActive(false);
		Panel.SetActive(true);
	}
}
