// Stand-in for Google Play Games (a sign-in service, not rebuilt): no account can sign in here.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform _instance;

		public static bool DebugLogEnabled;

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			_instance = new PlayGamesPlatform();
		}

		/// <summary>Makes Play Games the active social platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			if (_instance == null) _instance = new PlayGamesPlatform();
			Social.Active = _instance;
			return _instance;
		}

		readonly LocalUser _user = new LocalUser();

		public ILocalUser localUser { get { return _user; } }

		public void SignOut()
		{
			if (DebugLogEnabled) Debug.Log("Signed out");
		}

		class LocalUser : ILocalUser
		{
			/// <summary>The service cannot be reached here: sign-in always fails.</summary>
			public void Authenticate(Action<bool> callback) { callback(false); }
			public string userName { get { return string.Empty; } }
		}
	}
}
