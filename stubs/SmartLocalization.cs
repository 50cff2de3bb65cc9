// Stand-in for the SmartLocalization library: the loaded culture is the machine's UI culture.
using System.Globalization;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
	}

	public class LanguageManager
	{
		static LanguageManager _instance;

		public static LanguageManager Instance { get { return _instance ?? (_instance = new LanguageManager()); } }

		public SmartCultureInfo CurrentlyLoadedCulture { get; private set; }

		LanguageManager()
		{
			CurrentlyLoadedCulture = new SmartCultureInfo { languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName };
		}
	}
}
