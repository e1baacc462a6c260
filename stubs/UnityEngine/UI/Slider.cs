// Stand-in for Unity's UnityEngine.UI.Slider: a value kept within minValue..maxValue.
namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[SerializeField]
		private float m_MinValue = 0f;
		[SerializeField]
		private float m_MaxValue = 1f;
		[SerializeField]
		private float m_Value = 0f;

		public float minValue
		{
			get { return m_MinValue; }
			set { m_MinValue = value; m_Value = Clamp(m_Value); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { m_MaxValue = value; m_Value = Clamp(m_Value); }
		}

		public virtual float value
		{
			get { return m_Value; }
			set { m_Value = Clamp(value); }
		}

		// Same order as Mathf.Clamp: below min gives min, otherwise above max gives max.
		private float Clamp(float v)
		{
			if (v < m_MinValue)
				return m_MinValue;
			if (v > m_MaxValue)
				return m_MaxValue;
			return v;
		}
	}
}
