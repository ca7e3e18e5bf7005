using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Firebase.Messaging;
using GoogleMobileAds;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh device: its own data folder, a new web service on a loopback port,
/// and the engine, Photon, push and ads stand-ins reset; the scenes are the example's.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly HttpClient http = new HttpClient();
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string dataPath = Directory.CreateTempSubdirectory().FullName;
    WebApplication server;
    protected NetworkManager nm;

    protected GameTest()
    {
        Console.SetOut(log);
        foreach (var setting in new[] { "ONESIGNAL_USER_ID", "WEBCAM_IMAGE", "SECRET_KEY" })
            Environment.SetEnvironmentVariable(setting, null);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        StartServer();
        Engine.Reset();
        PhotonNetwork.Reset();
        OneSignal.Reset();
        AdDevice.Reset();
        FirebaseMessaging.Reset();
        (NetworkManager.openscorepanel, NetworkManager.texture1, NetworkManager.UseYuorFace, NetworkManager.UseMusic) = (0, null, true, false);
        Scenes.Register();
    }

    public void Dispose()
    {
        server.StopAsync().Wait();
        Console.SetOut(console);
        Directory.Delete(dataPath, true);
    }

    protected void StartServer()
    {
        server?.StopAsync().Wait();
        server = GameServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().Wait();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Urls.First());
    }

    /// <summary>Asks the web service directly, as another device would: a POST with the given
    /// field and value pairs, or a GET without.</summary>
    protected static string Web(string file, params string[] form)
    {
        var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL") + "/papero/" + file;
        var fields = Enumerable.Range(0, form.Length / 2).Select(i => new KeyValuePair<string, string>(form[2 * i], form[2 * i + 1]));
        var reply = form.Length == 0 ? http.GetAsync(url).Result : http.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
        return reply.Content.ReadAsStringAsync().Result;
    }

    protected NetworkManager Menu()
    {
        Engine.LoadScene(0);
        Engine.Run(0.2f);
        return nm = Find<NetworkManager>();
    }

    protected void Register(string name)
    {
        nm.NamePlayerPanel.SetActive(true);
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName(name);
        Scenes.Press("NameContinueButton");
        Engine.Frame();
    }

    /// <summary>Starts a game scene (the versus game unless told) in an offline room, as single player does.</summary>
    protected GameObject SinglePlayerGame(int buildIndex = 1)
    {
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("some name");
        Engine.LoadScene(buildIndex);
        Engine.Frame();
        return GameObject.FindGameObjectWithTag("Player");
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault();
    protected static T[] All<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>();
    protected static string Text(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Text>().text;
    protected static string[] Texts(Component row) => row.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    protected static void Click(Component c) => c.GetComponent<Button>().onClick.Invoke();

    /// <summary>Spawns one of the versus controller's enemies or fruits, and runs its first frame.</summary>
    protected static GameObject Enemy(Func<controller, GameObject> which)
    {
        var spawned = UnityEngine.Object.Instantiate(which(Find<controller>()), new Vector3(40, 5, 0), Quaternion.identity);
        Engine.Frame();
        return spawned;
    }

    protected static void SetLanguage(string lang) => Environment.SetEnvironmentVariable("LANG", lang);
}
