// Stand-in for Unity's Social API and the Play Games and Game Center platforms, not the real sign-in
// or leaderboard services: a local player who always signs in, and a record of what was reported,
// which the leaderboard and achievements UIs print.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
	}

	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		/// <summary>
		/// Authentication succeeds at once in this stub, with no sign-in, unlike the real
		/// platforms, where it can fail.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	public class Local : ISocialPlatform
	{
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public ILocalUser localUser { get; } = new LocalUser();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			callback?.Invoke(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			callback?.Invoke(true);
		}

		/// <summary>
		/// Prints the last score reported for each board instead of opening the platform's
		/// leaderboard UI, as the real platforms do.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			Debug.Log("leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")));
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new Local();
		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		public static bool DebugLogEnabled;

		public static void Activate()
		{
			UnityEngine.Social.Active = instance;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
}
