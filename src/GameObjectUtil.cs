/*
 * Spawns and removes objects, reusing pooled instances when the prefab carries a RecycleGameObject
 * component. Instantiate finds or lazily creates one ObjectPool per RecycleGameObject in the
 * static dictionary and asks it for the next object; without the component it clones the prefab.
 * Destroy mirrors this, calling Shutdown on recyclable objects instead of destroying them.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectUtil
{
	static Dictionary<RecycleGameObject, ObjectPool> pools = new Dictionary<RecycleGameObject, ObjectPool>();

	public static GameObject Instantiate(GameObject prefab, Vector3 pos) {
		GameObject result = null;

		// Only pos.x is kept: y becomes an integer from -25 to 0 (the int Random.Range excludes
		// the upper bound 1) and z is fixed at -1.
		pos = new Vector3 (pos.x, Random.Range(-25, 1), -1 );

		RecycleGameObject recycleGameObject = prefab.GetComponent<RecycleGameObject>();
		ObjectPool objectPool = recycleGameObject != null ? GetObjectPool(recycleGameObject) : null;
		if (recycleGameObject != null && objectPool != null)
		{
			result = objectPool.NextObject (pos).gameObject;
		}
		else
		{
			result = GameObject.Instantiate(prefab);
			result.transform.position = pos;
		}

		return result;
	}

	public static void Destroy(GameObject gameObject)
	{
		RecycleGameObject recycleGameObject = gameObject.GetComponent<RecycleGameObject>();
		if (recycleGameObject != null)
		{
			recycleGameObject.Shutdown ();
		}
		else
		{
			GameObject.Destroy (gameObject);
		}
	}

	private static ObjectPool GetObjectPool(RecycleGameObject reference) {
		ObjectPool result = null;
		if (pools.ContainsKey(reference))
		{
			result = pools[reference];
		}
		else
		{
			// The pool sits on a new empty GameObject named after the prefab plus "ObjectPool",
			// and the dictionary entry makes later calls reuse it.
			GameObject poolContainer = new GameObject(reference.gameObject.name + "ObjectPool");
			result = poolContainer.AddComponent<ObjectPool>();
			result.prefab = reference;
			pools.Add(reference, result);
		}

		return result;
	}
}
