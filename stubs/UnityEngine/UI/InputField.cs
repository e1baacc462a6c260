// Stand-in for Unity's UnityEngine.UI.InputField: its text and whether it has the focus.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		[SerializeField]
		private string m_Text = string.Empty;
		private bool m_Focused;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public bool isFocused
		{
			get { return m_Focused; }
		}

		public void ActivateInputField()
		{
			if (enabled && gameObject.activeInHierarchy && interactable)
				m_Focused = true;
		}

		// Losing the object or the component drops the focus.
		protected virtual void OnDisable()
		{
			m_Focused = false;
		}
	}
}
