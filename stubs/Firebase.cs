// Stand-in for Firebase Analytics: the service can't be reached here; each event is printed.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            UnityEngine.Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
    }
}
