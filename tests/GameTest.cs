using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new start of the game on a new phone, against its own game-server stand-in, with
/// the scenes built as the start builds them.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly GameServer server;
    protected string UsersFile => Path.Combine(folder, "users.json");

    protected GameTest()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        WWWHelper.st_ServerUrl = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        listener.Stop();
        server = new GameServer(WWWHelper.st_ServerUrl, UsersFile, TimeSpan.FromDays(1));
        PlayerPrefs.FilePath = Path.Combine(folder, "playerprefs.json");
        Scenes.Register();
        Host.Reset();
    }

    public void Dispose()
    {
        server.Dispose();
        Directory.Delete(folder, true);
    }

    /// <summary>A start of the game: the statics of the last run are gone, the Loading scene comes up.</summary>
    protected void StartGame(string playerId)
    {
        foreach (var type in new[] { typeof(LoadingManager), typeof(SaveData) })
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        PlayGamesPlatform.playerId = playerId;
        Host.Reset();
        SceneManager.LoadScene("Loading");
        Host.RunFrame();
    }

    /// <summary>A start of a player the server knows, with the agreement remembered on the phone.</summary>
    protected void StartReturning(JObject user)
    {
        Users(user);
        PlayerPrefs.SetInt("it_UserAgree", 1);
        StartGame((string)user["st_UserPlayerId"]);
    }

    protected static T Tap<T>(Action<T> tap) where T : Component
    {
        var component = Host.Find<T>();
        tap(component);
        Host.StartNew();
        return component;
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static LoadingManager Loading => Host.Find<LoadingManager>();

    protected static string PopupMessage => Host.Find<PopupControl>()?.tx_Message.text;

    protected void Users(params object[] users) => File.WriteAllText(UsersFile, JArray.FromObject(users).ToString());

    protected JObject User(string playerId) => (JObject)JArray.Parse(File.ReadAllText(UsersFile)).First(u => (string)u["st_UserPlayerId"] == playerId);

    /// <summary>A player who has signed up, named and agreed to the terms before.</summary>
    protected static JObject Returning(string playerId, string name, int rank) => JObject.FromObject(new
    {
        st_UserPlayerId = playerId, st_UserToken = "T" + playerId, dt_TokenTime = DateTime.UtcNow, st_UserDevilkingName = name,
        it_TermAgree = 1, it_UserTutorialWatch = 1, it_UserDevilkingRank = rank
    });
}
