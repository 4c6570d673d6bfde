/*
 * Keeps pools of inactive prefab instances, grouped by name, under one scene object. Awake indexes
 * the inspector's PoolInfo list by name and fills each pool with poolSize instances. Get takes the
 * first pooled instance, creating one when the pool is empty, and activates it. Release
 * deactivates the object, reparents it and appends it to the pool found by its GameObject name, so
 * the name given at creation ties an instance to its pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolInfo
{
	public string name;
	public GameObject prefab;
	public int poolSize;
}

public class PoolManager : MonoBehaviour
{
	private static PoolManager instance;

	public List<PoolInfo> prefabs;

	// stores all pool infos by their pool name
	private Dictionary<string, PoolInfo> prefabDict = new Dictionary<string, PoolInfo>();
	// stores list of instances
	private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

	private static PoolManager Instance
	{
		get
		{
			// Unity's overloaded bool check also treats a destroyed manager as missing, so a new
			// "ObjectPool" object is created then.
			if(!instance)
			{
				GameObject go = new GameObject("ObjectPool");
				instance = go.AddComponent<PoolManager>();
			}
			return instance;
		}
	}

	private GameObject go;

	private void Awake()
	{
		// Whichever manager wakes last becomes the shared instance.
		instance = this;
		CreateDictionary();
	}

	private void OnDestroy()
	{
		prefabs.Clear();
		prefabDict.Clear();
		instance = null;
	}

	public static GameObject Get(string prefabName)
	{
		return Instance.GetGameObject(prefabName);
	}

	public static T Get<T>(string prefabName) where T : Component
	{
		// The instance leaves the pool and is activated even when it has no T component, in which
		// case null is returned.
		return Instance.GetGameObject(prefabName).GetComponent<T>();
	}

	public static void Release(GameObject go)
	{
		Instance.ReleaseInternal(go);
	}

	public bool HasPrefab(string prefabName)
	{
		return prefabDict.ContainsKey(prefabName);
	}

	private void CreateDictionary()
	{
		foreach(PoolInfo info in prefabs)
		{
			// A duplicate name makes Dictionary.Add throw.
			prefabDict.Add(info.name,info);

			CreatePool(info);
		}
	}

	private void CreatePool(PoolInfo info)
	{
		CreatePool(info,info.poolSize);
	}

	private void CreatePool(PoolInfo poolInfo, int count)
	{
		pool.Add(poolInfo.name,new List<GameObject>());

		for(int i = 0; i < count; i++)
		{
			AddNewInstanceToPool(poolInfo);
		}
	}

	private GameObject GetObjectFromPool(string prefabName)
	{
		// check if we need to get a new obj
		if(pool[prefabName].Count < 1)
		{
			// The empty pool grows by one instance, which is taken straight back out below.
			AddNewInstanceToPool(prefabDict[prefabName]);
		}

		// get first element and then remove it
		go = pool[prefabName][0];
		// Releases append at the end and gets take from the front, so the instance released
		// earliest is reused first.
		pool[prefabName].RemoveAt(0);

		return go;
	}

	private void AddNewInstanceToPool(PoolInfo poolInfo)
	{
		// create new instance
		GameObject go = GameObject.Instantiate(poolInfo.prefab) as GameObject;
		// This name is the key Release uses to find the pool again.
		go.name = poolInfo.name;

		//set the parent
		go.transform.SetParent(transform,false);
		go.SetActive(false);

		// add it to the pool
		pool[poolInfo.name].Add(go);
	}

	private GameObject GetGameObject(string prefabName)
	{
		// get object from pool
		go = GetObjectFromPool(prefabName);
		// activate it
		go.SetActive(true);

		return go;
	}

	private void ReleaseInternal(GameObject go)
	{
		//set the parent
		go.transform.SetParent(transform,false);
		go.SetActive(false);

		// An object that never came from a pool, or was renamed, gets a new pool under its current
		// name instead of causing an exception.
		if(!pool.ContainsKey(go.name))
		{
			Debug.LogError("There was an unexpected problem with the pool! Adding a new list for the key '" + go.name + "' to prevent a crash. This shouldn't be necessary.");
			pool.Add(go.name,new List<GameObject>());
		}

		pool[go.name].Add(go);
	}
}

public static class opGameObjectExtensions
{
	public static void Release(this GameObject go)
	{
		PoolManager.Release(go);
	}
}
