/*
 * Bobs the object vertically around its start position with an offset of
 * sin(fixedTime·π·frequency)·amplitude; the defaults give a full cycle every 2 seconds, within
 * ±0.5 units.
 */
using UnityEngine;

#pragma warning disable 0649   // Disable the "variable not assigned" warning

public class floater : MonoBehaviour {

	public float amplitude = 0.5f;
	public float frequency = 1f;

	private Vector3 posOffset = new Vector3 ();
	private Vector3 tempPos = new Vector3 ();
	// Use this for initialization
	void Start () {

		posOffset = transform.position;

	}

	void Update () {
		tempPos = posOffset;
		tempPos.y += Mathf.Sin (Time.fixedTime * Mathf.PI * frequency) * amplitude;

		transform.position = tempPos;

	}

}
