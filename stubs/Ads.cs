// Stand-in for the Unity Ads service: no ad is fetched or played; Show prints a line where the
// video would play and reports the result the host chose.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialised;

		// Host: the result of the next ad; back to Finished after each Show.
		public static ShowResult nextResult = ShowResult.Finished;

		public static void Initialize(string gameId, bool testMode) { initialised = true; }
		public static bool isReady() { return initialised; }

		public static void Show(string zoneId, ShowOptions options) {
			System.Console.WriteLine("[Ads] video ad shown (zone " + (zoneId ?? "default") + ")");
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}

		// Host (tests): not initialised, next result Finished.
		public static void Reset() {
			initialised = false;
			nextResult = ShowResult.Finished;
		}
	}
}
