// Stand-in for Lean Localization's LeanLocalizedText: while enabled, writes the phrase TranslationName of the
// current language into the Text on its GameObject (left as it is when the phrase is missing).
using UnityEngine;
using UnityEngine.UI;

namespace Lean.Localization
{
	public class LeanLocalizedText : MonoBehaviour
	{
		public string TranslationName;

		void OnEnable()
		{
			LeanLocalization.enabledTexts.Add(this);
			UpdateTranslation();
		}

		void OnDisable()
		{
			LeanLocalization.enabledTexts.Remove(this);
		}

		public void UpdateTranslation()
		{
			string phrase = LeanLocalization.GetTranslationText(TranslationName);
			var text = GetComponent<Text>();
			if (phrase != null && text != null) text.text = phrase;
		}
	}
}
