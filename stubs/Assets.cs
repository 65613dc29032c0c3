// Stand-ins for two asset-store helpers, written from the game's calls: CFX_SpawnSystem (a pool
// of effect copies) and NativeShare (the device's share sheet). Not their makers' code.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The scene's pool of effect copies: a fixed number per prefab, handed out in turn.</summary>
public class CFX_SpawnSystem : MonoBehaviour
{
	private static CFX_SpawnSystem instance;
	private readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	private readonly Dictionary<GameObject, int> next = new Dictionary<GameObject, int>();

	public int PoolSize = 12;

	/// <summary>The next copy of the prefab, re-activated so that its effect plays again.</summary>
	public static GameObject GetNextObject(GameObject prefab)
	{
		if (!instance.pools.TryGetValue(prefab, out var pool))
		{
			pool = instance.pools[prefab] = new List<GameObject>();
			for (var i = 0; i < instance.PoolSize; i++)
			{
				var copy = Instantiate(prefab);
				copy.SetActive(false);
				pool.Add(copy);
			}
		}
		instance.next.TryGetValue(prefab, out var index);
		instance.next[prefab] = (index + 1) % pool.Count;
		pool[index].SetActive(false);
		pool[index].SetActive(true);
		return pool[index];
	}

	private void Awake()
	{
		instance = this;
	}
}

/// <summary>The device's share sheet: it keeps and logs the text it is given.</summary>
public class NativeShare : MonoBehaviour
{
	/// <summary>What was shared last; for the host.</summary>
	public string SharedText { get; private set; }

	public void Share(string text)
	{
		SharedText = text;
		Debug.Log("Shared: " + text);
	}
}
