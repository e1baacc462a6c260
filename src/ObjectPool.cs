/*
 * Holds the instances of one recyclable prefab under this object, handing out an inactive one
 * before cloning a new one; NextObject calls Restart on whatever it returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public RecycleGameObject prefab;

	private List<RecycleGameObject> poolInstances = new List<RecycleGameObject>();

	private RecycleGameObject CreateInstance(Vector3 pos) {
		RecycleGameObject result = Instantiate (prefab);
		result.transform.position = pos;
		result.transform.parent = this.transform;
		poolInstances.Add(result);
		return result;
	}

	public RecycleGameObject NextObject(Vector3 pos) {
		RecycleGameObject result = null;
		// The loop does not stop at a match, so the last inactive instance in the list wins;
		// destroyed entries compare equal to null and are skipped.
		foreach (var instance in poolInstances) {
			
			if (instance != null && !instance.gameObject.activeSelf) {
				result = instance;
				result.transform.position = pos;
			}
		}
		if (result == null) {
			result = CreateInstance (pos);
		}
		result.Restart ();
		return result;
	}
}
