// Stand-in for Unity's UnityEngine.UI.Selectable: the interactable flag of Button, Slider and InputField.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		private bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}
	}
}
