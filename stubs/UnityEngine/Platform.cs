// Stand-in for Unity (which can't run here): the log, the application, the screen and touch input
// (set by the host through Engine.finger), saved settings in memory, the leaderboard and sign-in
// service (nobody signs in, nothing is sent) and the purchasing package's reasons.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		public static int targetFrameRate;
		public static bool isEditor => false;
	}

	public static class Screen {
		public static int width => 1080;
		public static int height => 1920;
	}

	public struct Touch {
		public Vector2 position;
	}

	/// <summary>
	/// Screen points from the bottom left; the host's finger is the only touch and the left button.
	/// </summary>
	public static class Input {
		public static int touchCount => Engine.finger == null ? 0 : 1;
		public static Touch[] touches => Engine.finger == null ? new Touch[0] : new[] { new Touch { position = Engine.finger.Value } };
		public static Vector3 mousePosition => Engine.finger ?? new Vector2(0, 0);

		public static bool GetMouseButton(int button) {
			return button == 0 && Engine.finger != null;
		}
	}

	/// <summary>
	/// Kept in memory: it outlives a scene reload, not the process.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> _ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) {
			return _ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			_ints[key] = value;
		}
	}

	public static class Social {
		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine($"Social: score {score} reported to {board}, not sent");
			callback(false);
		}

		public static void ShowLeaderboardUI() {
			Console.WriteLine("Social: leaderboard shown");
		}

		class LocalUser : ILocalUser {
			public void Authenticate(Action<bool> callback) {
				callback(false);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.Purchasing {
	public enum InitializationFailureReason {
	}

	public enum PurchaseFailureReason {
	}
}
