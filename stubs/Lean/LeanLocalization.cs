// Stand-in for Lean Localization's LeanLocalization: the current language and the phrases a scene registers
// (as Lean's phrase objects would), looked up by name.
using System.Collections.Generic;
using System.Globalization;

namespace Lean.Localization
{
	public static class LeanLocalization
	{
		static readonly Dictionary<string, Dictionary<string, string>> phrases = new Dictionary<string, Dictionary<string, string>>();
		static string currentLanguage;
		internal static readonly List<LeanLocalizedText> enabledTexts = new List<LeanLocalizedText>();

		// Until set, the device's language (the current UI culture: fr French, es Spanish, else English).
		// Setting it rewrites the enabled localized texts in the new language.
		public static string CurrentLanguage
		{
			get
			{
				if (currentLanguage != null) return currentLanguage;
				string device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return device == "fr" ? "French" : device == "es" ? "Spanish" : "English";
			}
			set
			{
				currentLanguage = value;
				foreach (var text in enabledTexts.ToArray()) text.UpdateTranslation();
			}
		}

		// Registers (or replaces) the text of the phrase `key` in `language`.
		public static void SetPhrase(string language, string key, string text)
		{
			if (!phrases.TryGetValue(language, out var table)) phrases[language] = table = new Dictionary<string, string>();
			table[key] = text;
		}

		// The phrase `key` in the current language, or fallback (null unless given) when it has none.
		public static string GetTranslationText(string key, string fallback = null)
		{
			if (key != null && phrases.TryGetValue(CurrentLanguage, out var table) && table.TryGetValue(key, out var text)) return text;
			return fallback;
		}
	}
}
