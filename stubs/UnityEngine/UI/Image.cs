// Stand-in for Unity's UnityEngine.UI.Image: a plain holder of the sprite and fill amount the scripts set.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_Sprite;
		[SerializeField]
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		// Kept in 0..1 as in Unity.
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
		}
	}
}
