/*
 * Restart shows a random sprite each time the object is reused, since the int Random.Range
 * excludes sprites.Length; Shutdown does nothing.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour, IRecyle
{
	public Sprite[] sprites;
	public Vector2 colliderOffset = Vector2.zero;

	public void Restart()
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = sprites[Random.Range(0, sprites.Length)];
	}

	public void Shutdown()
	{

	}
}
