// Stand-in for Unity's UnityEngine.EventSystems.EventSystem: the current event system and its drag threshold.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		public int pixelDragThreshold = 10;

		protected virtual void OnEnable()
		{
			current = this;
		}

		protected virtual void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}
