// Stand-in for Unity's UnityEngine.UI.ScrollRect: only its scroll velocity, which StopMovement clears.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public Vector2 velocity { get; set; }

		public virtual void StopMovement()
		{
			velocity = Vector2.zero;
		}
	}
}
