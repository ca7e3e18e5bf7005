// The start: plays one session of the game as a user would, the engine's part done by the engine
// stand-in and the scenes in Scenes.cs. Start the web service stand-in first and point
// GAME_SERVER_URL at it (see README.md). The player's name is the first argument.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static void Show(string what, object value) => Console.WriteLine("== " + what + ": " + value);

    public static void Main(string[] args)
    {
        // With no argument the player is named "Player".
        string playerName = args.Length > 0 ? args[0] : "Player";
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Run(1f);
        // The menu scene builds exactly one NetworkManager, so the first one found is the one
        // whose panels this session reads.
        var nm = UnityEngine.Object.FindObjectsOfType<NetworkManager>()[0];
        Show("menu", string.Join(" | ", nm.menupanel.GetComponentsInChildren<Text>().Select(t => t.text)));

        Scenes.Press("SinglePlayerButton");
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName(playerName);
        Scenes.Press("NameContinueButton");
        Engine.Run(0.5f);
        // Whether the settings panel became active is the test for an accepted name; when it did
        // not, the name panel's warning text is printed instead.
        Show("name", PhotonNetwork.playerName + (nm.playersettingsingle.activeSelf ? " (registered)" : " (" + nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().warning.text + ")"));
        if (!nm.playersettingsingle.activeSelf) return;
        Scenes.Press("ColorRightButton");
        Show("colour", nm.testa_ui.GetComponent<Image>().color);

        Scenes.Press("SettingsContinueButton");
        Scenes.Press("PlayButton");
        Engine.Run(0.5f);
        Show("scene", Engine.LoadedScene);
        var player = GameObject.FindGameObjectWithTag("Player");
        // Twenty-four one-second steps, each starting a new touch at y 960: at x 1000 on even
        // seconds and at x 80 on odd ones.
        for (int second = 0; second < 24; second++)
        {
            Engine.SetTouches(new Touch { position = new Vector2(second % 2 == 0 ? 1000 : 80, 960), phase = TouchPhase.Began });
            Engine.Run(1f);
        }
        // Called with nothing, so no touch stays active after the loop.
        Engine.SetTouches();
        // Layer 9 is the layer Scenes gives every enemy template, so these are the enemies in
        // play; the [0] lookups below need at least one enemy and one fruit.
        var enemies = UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.gameObject.layer == 9).ToList();
        var fruits = UnityEngine.Object.FindObjectsOfType<denaro_script>();
        Show("waves", enemies.Count + " enemies and " + fruits.Length + " fruits flying");
        Engine.Trigger(player, fruits[0].gameObject);
        Engine.Frame();
        Show("score", GameObject.FindGameObjectWithTag("score").GetComponent<Text>().text);
        Engine.Trigger(player, enemies[0].gameObject);
        Show("game over", GameObject.FindGameObjectWithTag("gameovertext1").GetComponent<Text>().text);
        player.SendMessage("event_endplay");
        Engine.Run(1f);
        Show("scene", Engine.LoadedScene);

        // Loading the menu again builds a fresh NetworkManager, so it is looked up again instead
        // of reusing the earlier one.
        nm = UnityEngine.Object.FindObjectsOfType<NetworkManager>()[0];
        foreach (var row in nm.scorepanel.GetComponentsInChildren<Image_script>())
            Show("score row", string.Join(" ", row.GetComponentsInChildren<Text>().Select(t => t.text)));
        Scenes.Press("ScoreBackButton");
        Scenes.Press("HighScoreButton");
        Engine.Run(0.5f);
        Show("high scores", nm.HSpanel.GetComponent<hs_controller>().longString);
    }
}
