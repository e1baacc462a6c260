/*
 * Sets the Rigidbody2D to a fixed velocity on every physics step and deactivates the assigned GO
 * once this object's x leaves the range -40 to 50.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class InstantVelocity : MonoBehaviour
{
	public Vector2 velocity = Vector2.zero;
	private Rigidbody2D body2d;


	public GameObject GO;

	private void Awake()
	{
		body2d = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		body2d.velocity = velocity;

		if ( transform.position.x < -40 || transform.position.x > 50) {
			if ( GO != null ) {
				GO.SetActive (false);
			}
		}
	}	
}
