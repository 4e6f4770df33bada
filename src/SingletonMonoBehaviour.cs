using UnityEngine;

/// <summary>
/// One instance per type, reached through Instance. Subclasses with a private Awake of their own
/// hide this one, so Instance finds the object in the scene when it is not yet set.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<T>();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// The instance, or null when none has been set or found; it looks nothing up.
	/// </summary>
	public static T DoesInstanceExist()
	{
		return mInstance;
	}

	protected virtual void Awake()
	{
		mInstance = this as T;
	}
}
