using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools. A pool is the scene object of that name; its children are inactive templates.
/// Spawning reuses a despawned instance of the template when there is one, else makes a copy.
/// </summary>
public class JMHelper
{
	private static Dictionary<string, List<Transform>> mSpawned = new Dictionary<string, List<Transform>>();
	private static Dictionary<string, List<Transform>> mDespawned = new Dictionary<string, List<Transform>>();
	private static Dictionary<Transform, string> mPrefabNames = new Dictionary<Transform, string>();

	public static Transform SpawnFromPool(string pool, string name)
	{
		Transform instance = null;
		foreach (Transform candidate in List(mDespawned, pool))
		{
			if (mPrefabNames[candidate] == name)
			{
				instance = candidate;
				break;
			}
		}

		if (instance != null)
		{
			List(mDespawned, pool).Remove(instance);
		}
		else
		{
			Transform poolTransform = GameObject.Find(pool).transform;
			instance = Object.Instantiate(poolTransform.Find(name).gameObject).transform;
			instance.parent = poolTransform;
			mPrefabNames[instance] = name;
		}

		List(mSpawned, pool).Add(instance);
		instance.gameObject.SetActive(true);
		return instance;
	}

	public static void Despawn(string pool, Transform instance)
	{
		// An instance that is not out, such as one already given back, is left as it is.
		if (List(mSpawned, pool).Remove(instance))
		{
			instance.gameObject.SetActive(false);
			List(mDespawned, pool).Add(instance);
		}
	}

	public static void DespawnAll(string pool)
	{
		foreach (Transform instance in new List<Transform>(List(mSpawned, pool)))
		{
			Despawn(pool, instance);
		}
	}

	private static List<Transform> List(Dictionary<string, List<Transform>> lists, string pool)
	{
		if (!lists.ContainsKey(pool))
		{
			lists[pool] = new List<Transform>();
		}
		return lists[pool];
	}
}
