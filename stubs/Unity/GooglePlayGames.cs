// Stand-in for the Google Play Games plug-in: sign-in succeeds with the player id that the host
// sets in playerId and fails when none is set.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static string playerId;
        public static bool DebugLogEnabled;
        bool authenticated;

        public static PlayGamesPlatform Instance { get; private set; }

        public ILocalUser localUser => this;

        /// <summary>
        /// The configuration is ignored in this stub, while the plug-in builds its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = Instance ?? new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = playerId != null;
            callback(authenticated, authenticated ? null : "no Google Play account");
        }

        public bool IsAuthenticated() => authenticated;

        public void SignOut() => authenticated = false;

        public string GetUserId() => playerId;
    }
}
