/*
 * Allows one click per activation: the collider is turned back on whenever the object is enabled,
 * in edit mode too, and turned off after a click.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DisableColliderUntilOnEnable : MonoBehaviour
{
	public Collider Col;

	void OnEnable()
	{
		Col.enabled = true;
	}

	void OnClick()
	{
		Col.enabled = false;
	}
}
