/*
 * While active, waits a delay, spawns a random prefab through GameObjectUtil at this position, and
 * draws the next delay from delayRange.
 */
using System.Collections;
using UnityEngine;

public class Spawner : MonoBehaviour
{
	public GameObject[] prefabs;

	public float delay = 2.0f;
	public bool active = true;

	public Vector2 delayRange = new Vector2(1.0f, 2.0f);

	void Start()
	{
		StartCoroutine( nuageGenerator() );
		ResetDelay();
	}

	IEnumerator nuageGenerator() {
		yield return new WaitForSeconds(delay);
		if( active ) {
			Transform t = transform;
			GameObjectUtil.Instantiate( prefabs[Random.Range(0, prefabs.Length)], t.position );
			ResetDelay();
		}

		// Each run starts a fresh coroutine instead of looping, so spawning goes on while the
		// object lives; while inactive, the previous delay is reused.
		StartCoroutine( nuageGenerator() );
	}

	void ResetDelay()
	{
		delay = Random.Range(delayRange.x, delayRange.y);
	}
}
