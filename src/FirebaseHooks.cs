using Firebase.Analytics;

/// <summary>
/// Hands the shop's analytics events on to Firebase Analytics.
/// </summary>
public class FirebaseHooks
{
	static FirebaseHooks instance;

	public static FirebaseHooks Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new FirebaseHooks();
			}

			return instance;
		}
	}

	public void LogEvent(string eventName)
	{
		FirebaseAnalytics.LogEvent(eventName);
	}
}
