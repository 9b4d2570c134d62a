// Stand-in for the Firebase Analytics SDK (a remote service): each event is printed instead of sent.
namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName, int parameterValue) =>
			System.Console.WriteLine("statistic: " + name + " " + parameterName + "=" + parameterValue);
	}
}
