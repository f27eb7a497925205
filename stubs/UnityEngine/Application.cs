// Stand-in for the engine's UnityEngine.Application, SystemLanguage and RuntimePlatform: a settable language, Android, a quit flag the host reads.
namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
		English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
		Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
		Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public static class Application
	{
		// The device's language; the host sets it (English after Engine.Reset).
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		// Set by Quit; the host ends when it sees it.
		public static bool isQuitRequested { get; private set; }

		public static void Quit()
		{
			isQuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void Reset()
		{
			systemLanguage = SystemLanguage.English;
			platform = RuntimePlatform.Android;
			isQuitRequested = false;
		}
	}
}
