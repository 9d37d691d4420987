// Stand-in for Firebase Analytics: no service is reached; each event is written to the log.
namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name)
		{
			UnityEngine.Debug.Log("Analytics event: " + name);
		}
	}
}
