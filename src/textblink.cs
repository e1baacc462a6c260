/*
 * Fades thetext back and forth between colorOne and colorTwo every frame, each one-way fade taking
 * about duration seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class textblink : MonoBehaviour {
	public Text thetext;
	/// <summary>
	/// t moves by deltaTime/duration per frame, and flag true means fading back toward colorOne;
	/// since it turns at 0.01 and 0.99, t can overshoot, for example to 1.02, which Color.Lerp
	/// clamps.
	/// </summary>
	private float t = 0; // between 0 && 1
	private bool flag;

	public Color colorOne = Color.black;
	public Color colorTwo = Color.red;
	public float duration = 3f; // duration of one cycle

	Color lerpedColor = Color.black;

	void Update () {

		lerpedColor = Color.Lerp (colorOne, colorTwo, t);
		thetext.color = lerpedColor;

		if (flag == true ) {
			t -= Time.deltaTime / duration;
			if ( t < 0.01f ) {
				flag = false;
			}
		} else {
			t += Time.deltaTime / duration;
			if ( t > 0.99f ) {
				flag = true;
			}
		}
	}
}
