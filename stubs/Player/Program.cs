// Stand-in for the Unity player on a phone: it brings up the game-server stand-in, loads the
// Loading scene, runs its frames and hands typed commands to the game as the player's taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using Firebase.Messaging;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>Arguments: [PLAYER_ID] [--prefs FILE] [--users FILE]; no player id: sign-in fails.</summary>
    public static void Main(string[] args)
    {
        string prefs = "playerprefs.json", users = "users.json";
        for (int i = 0; i < args.Length; i++)
            if (args[i] == "--prefs")
                prefs = args[++i];
            else if (args[i] == "--users")
                users = args[++i];
            else
                PlayGamesPlatform.playerId = args[i];
        PlayerPrefs.FilePath = prefs;
        using var server = new GameServer(WWWHelper.st_ServerUrl, users, TimeSpan.FromDays(1));
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Host.RunFrame();
        Console.WriteLine("started: scene " + SceneManager.GetActiveScene().name);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
                continue;
            try
            {
                Console.WriteLine(Run(line.Trim().Split(' ', 2)));
            }
            catch (Exception e)
            {
                Console.WriteLine("could not: " + (e.InnerException ?? e).Message);
            }
        }
        if (Application.quitRequested)
            Console.WriteLine("the game quit");
    }

    static string Run(string[] command)
    {
        var rest = command.Length > 1 ? command[1] : "";
        switch (command[0])
        {
            case "tap":
            {
                var words = rest.Split(' ');
                var (component, name) = Target(words[0]);
                var method = component.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == words.Length - 1);
                method.Invoke(component, method.GetParameters().Select((p, i) => Value(p.ParameterType, words[i + 1])).ToArray());
                Host.StartNew();
                return "tapped " + words[0] + ", scene " + SceneManager.GetActiveScene().name;
            }
            case "set":
            {
                var words = rest.Split(' ', 2);
                var (component, name) = Target(words[0]);
                var field = component.GetType().GetField(name);
                if (field.FieldType == typeof(Text))
                    ((Text)field.GetValue(component)).text = words.Length > 1 ? words[1] : "";
                else
                    field.SetValue(component, Value(field.FieldType, words[1]));
                return "set " + rest;
            }
            case "add":
            {
                var gameObject = new GameObject(rest);
                gameObject.transform.SetParent(GameObject.Find("UI").transform);
                foreach (var type in rest.Split(' '))
                    gameObject.AddComponent(Host.FindType(type));
                Host.StartNew();
                return "added " + rest;
            }
            case "scene":
                SceneManager.LoadScene(rest);
                Host.StartNew();
                return "scene " + rest;
            case "frames":
                for (int i = 0; i < int.Parse(rest); i++)
                    Host.RunFrame();
                return "ran " + rest + " frames, time " + Time.fixedTime.ToString("0.00", CultureInfo.InvariantCulture);
            case "push":
            {
                var push = JObject.Parse(File.ReadAllText(rest));
                FirebaseMessaging.Deliver((string)push["title"], (string)push["body"], push["data"].ToObject<Dictionary<string, string>>());
                Host.StartNew();
                return "pushed " + push["title"] + ", scene " + SceneManager.GetActiveScene().name;
            }
            case "show":
                return Show();
        }
        throw new Exception("no command " + command[0]);
    }

    static (Component, string) Target(string target)
    {
        int dot = target.LastIndexOf('.');
        var component = Host.Find(Host.FindType(target.Substring(0, dot)));
        return (component ?? throw new Exception("no live " + target.Substring(0, dot)), target.Substring(dot + 1));
    }

    static object Value(Type type, string text)
    {
        if (typeof(Delegate).IsAssignableFrom(type))
        {
            var parameters = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            var print = Expression.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }), Expression.Constant(text + " was called"));
            return Expression.Lambda(type, print, parameters).Compile();
        }
        if (type.IsArray)
        {
            var items = text.Split(',');
            var array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++)
                array.SetValue(Value(type.GetElementType(), items[i]), i);
            return array;
        }
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene, what the live objects show, the placed objects and what the device was asked.</summary>
    static string Show()
    {
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
        foreach (var gameObject in Host.Objects.Where(o => o.activeInHierarchy))
        {
            var path = (gameObject.transform.parent == null ? "" : gameObject.transform.parent.gameObject.name + "/") + gameObject.name;
            var text = gameObject.GetComponent<Text>();
            var image = gameObject.GetComponent<Image>();
            var button = gameObject.GetComponent<Button>();
            if (text != null && text.text != "")
                lines.Add("  " + path + ": " + text.text.Replace("\r\n", " / "));
            if (image != null)
                lines.Add("  " + path + ": fill " + image.fillAmount.ToString(CultureInfo.InvariantCulture));
            if (button != null)
                lines.Add("  " + path + ": " + (button.interactable ? "button on" : "button off"));
            if (gameObject.name.StartsWith("go_"))
                lines.Add("  " + path + ": open");
        }
        lines.Add("  placed: " + string.Join(", ", Host.Objects.Where(o => o.name.EndsWith("(Clone)")).GroupBy(o => o.name).Select(g => g.Key + " " + g.Count())));
        lines.Add("  device: " + (Application.quitRequested ? "quit, " : "") + "urls [" + string.Join(", ", Application.openedURLs) + "], played [" + string.Join(", ", AudioSource.played) + "]");
        return string.Join("\n", lines);
    }
}
