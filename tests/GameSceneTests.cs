/*
 * Exercises the game scenes end to end. Each test sets up a match, either a two-player Photon room
 * with a remote player named Eve or SinglePlayerGame from GameTest, then advances simulated time
 * with Engine.Run or Engine.Frame and fires collisions with Engine.Trigger. It asserts on
 * on-screen texts, the Scores string in PlayerPrefs, the loaded scene and the web service's
 * display.php output. Settings such as NetworkManager.UseMusic, Scores, playerName and SECRET_KEY
 * are set before the game or server is started.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Only colliders on objects at the scene root on layer 9 count, so an enemy's colliders on
    /// child objects, such as a balloon or umbrella, add nothing.
    /// </summary>
    static int Enemies() => All<Collider>().Count(c => c.gameObject.layer == 9 && c.transform.parent == null);

    /// <summary>
    /// Connects, creates room 5, has Eve join, loads scene 1 and runs one frame so the local player
    /// exists before the Player tag lookup. Eve is returned for tests that give her a score or make
    /// her leave.
    /// </summary>
    GameObject TwoPlayerGame(out PhotonPlayer other)
    {
        PhotonNetwork.ConnectUsingSettings("0.1");
        PhotonNetwork.CreateRoom("5");
        other = PhotonNetwork.RemoteJoin("Eve");
        Engine.LoadScene(1);
        Engine.Frame();
        return GameObject.FindGameObjectWithTag("Player");
    }

    [Fact]
    public void VersusGame_SpawnsThePlayerThenWaves()
    {
        // Set before the scene loads, so the controller's AudioSource is already playing at the
        // first check.
        NetworkManager.UseMusic = true;
        var player = TwoPlayerGame(out _);
        Assert.True(Find<controller>().GetComponent<AudioSource>().isPlaying);
        Assert.True(player.GetComponent<PhotonView>().isMine);
        Assert.Equal(0, Enemies());
        // Nothing has spawned right after loading, and after 5.2 simulated seconds exactly two
        // enemies exist.
        Engine.Run(5.2f);
        Assert.Equal(2, Enemies());
    }

    [Fact]
    public void Waves_AdvanceByStagesWithBackgroundAndBanner()
    {
        SinglePlayerGame();
        var background = GameObject.FindGameObjectWithTag("background1").GetComponent<Renderer>().material;
        Assert.Equal("composizione4", background.mainTexture.name);
        // The times add up: at 18 s the banner reads "...Some Fruits..", at 21 s it is cleared and
        // ten fruits at speed 35 are out, and at 27 s the background has gone from composizione4
        // to deserto.
        Engine.Run(18f, 0.25f);
        Assert.Equal("...Some Fruits..", Text("gameovertext1"));
        Engine.Run(3f, 0.25f);
        Assert.Equal("", Text("gameovertext1"));
        Assert.Equal(10, All<denaro_script>().Count(f => f.speed == 35));
        Engine.Run(6f, 0.25f);
        Assert.Equal("deserto", background.mainTexture.name);
    }

    [Fact]
    public void Waves_OnlyTheMasterPicksThem_EveryClientSpawnsTheRpc()
    {
        PhotonNetwork.ConnectUsingSettings("0.1");
        // Eve hosts room 3 and the local client only joins it. After 6 s the local client has
        // spawned nothing on its own, yet one Fire RPC sent to all spawns exactly one enemy.
        PhotonNetwork.HostRemoteRoom("3", "Eve");
        PhotonNetwork.JoinRoom("3");
        Engine.LoadScene(1);
        Engine.Run(6f);
        Assert.Equal(0, Enemies());
        PhotonView.Get(Find<controller>()).RPC("Fire", PhotonTargets.All, 1, new Vector3(40, 20, 0));
        Assert.Equal(1, Enemies());
    }

    [Fact]
    public void OtherPlayerLeaving_BeforeGameOver_NoticeThenLeave()
    {
        TwoPlayerGame(out var other);
        // Eve leaves before game over: the notice shows by 3.1 s, and by 6.3 s in total the client
        // has left the room and scene 0 is loaded.
        PhotonNetwork.RemoteLeave(other);
        Engine.Run(3.1f);
        Assert.Equal("other player diconnect", Text("gameovertext1"));
        Engine.Run(3.2f);
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal(0, Engine.LoadedScene);
    }

    [Fact]
    public void OtherPlayerLeaving_AfterGameOver_IsIgnored()
    {
        TwoPlayerGame(out var other);
        // GameOver is called before Eve leaves, so after 7 s, longer than the 6.3 s the previous
        // test needed, the client is still in the room on scene 1.
        controller.GameOver();
        PhotonNetwork.RemoteLeave(other);
        Engine.Run(7f);
        Assert.True(PhotonNetwork.inRoom);
        Assert.Equal(1, Engine.LoadedScene);
    }

    [Fact]
    public void CoopFruitLevel_RowThenLevelThree()
    {
        SinglePlayerGame(2);
        // Cumulative times: a row of ten fruits at speed 35 by 2.1 s, the "livello 3" banner by
        // 4.1 s, and scene 3 loaded by 7.2 s.
        Engine.Run(2.1f);
        Assert.Equal(10, All<denaro_script>().Count(f => f.speed == 35));
        Engine.Run(2f);
        Assert.Equal("livello 3", Text("gameovertext1"));
        Engine.Run(3.1f);
        Assert.Equal(3, Engine.LoadedScene);
    }

    [Fact]
    public void CoopEndlessLevel_WavesFromItsOwnPools()
    {
        SinglePlayerGame(3);
        var c = Find<controller3>();
        // After 2.1 s the controller3 prefabs carry speeds 25, 10 and 15, two enemies and one
        // fruit at speed 15 exist, and acquilotto moves. By 11.1 s four enemies exist.
        Engine.Run(2.1f);
        Assert.Equal((25f, 10f, 15f), (c.bassotto_razzo.GetComponent<bassotto_razzo_script>().speed,
            c.bassotto_palloncino.GetComponent<bassotto_palloncino_script>().speed, c.bassotto_running.GetComponent<bassotto_running_script>().speed));
        Assert.Equal(2, Enemies());
        Assert.Equal(15, All<denaro_script>().Single().speed);
        Assert.True(c.acquilotto.GetComponent<acquilotto_script>().speed > 0);
        Engine.Run(9f);
        Assert.Equal(4, Enemies());
    }

    [Fact]
    public void Player_ScoresDiesSavesPostsAndGoesBackToTheMenu()
    {
        // Set before the game starts, so the player's TextMesh label reads Ann.
        PhotonNetwork.playerName = "Ann";
        var player = SinglePlayerGame();
        var control = player.GetComponent<player_control>();
        Assert.Equal("Ann", control.scritta.GetComponent<TextMesh>().text);
        Assert.Equal(control.colors[NetworkManager.color_index], control.corpo_obj.GetComponent<Renderer>().material.color);
        Assert.Equal("score:0", Text("score"));
        // Touching a Mela enemy adds exactly one point.
        Engine.Trigger(player, Enemy(c => c.Mela));
        Assert.Equal("score:1", Text("score"));

        // The dog ends the game. A record starting "Single,Player,1," is stored at once, and one
        // more frame lets the score post reach the server, so display.php lists "Ann 1".
        Engine.Trigger(player, Enemy(c => c.dog));
        Assert.Equal("You Lose", Text("gameovertext1"));
        Assert.StartsWith("Single,Player,1,", PlayerPrefs.GetString("Scores"));
        Engine.Frame();
        Assert.StartsWith("Ann 1 ", Web("display.php"));
        Assert.Equal("dead_g", player.GetComponent<Animator>().playedState);

        // event_endplay shows one interstitial. After 0.2 s the menu scene 0 is loaded and the
        // player object no longer exists.
        player.SendMessage("event_endplay");
        Assert.Equal(1, GoogleMobileAds.AdDevice.InterstitialsShown);
        Engine.Run(0.2f);
        Assert.Equal(0, Engine.LoadedScene);
        Assert.False(player);
    }

    [Fact]
    public void Player_TwoPlayers_WinThereThenChatAndExit()
    {
        var player = TwoPlayerGame(out var other);
        // Eve's score is set before the win RPC, so the stored record begins with Eve and 4 and
        // ends with 1.
        other.SetScore(4);
        player.GetComponent<PhotonView>().RPC("on_win_message", PhotonTargets.All);
        Assert.Equal("You Win", Text("gameovertext1"));
        Assert.StartsWith("Eve,4,0,", PlayerPrefs.GetString("Scores"));
        Assert.EndsWith(",1", PlayerPrefs.GetString("Scores"));

        // After the game ends, the chat panel sends the typed text into TextMessage with a
        // trailing newline, and its exit button returns to scene 0 within 0.2 s.
        player.SendMessage("event_endplay");
        var chat = GameObject.Find("ChatPanelDralavex").transform;
        chat.Find("InputFieldMessage").GetComponent<InputField>().text = "good game";
        Click(chat.Find("SendButton"));
        Assert.Equal("good game\n", GameObject.Find("TextMessage").GetComponent<Text>().text);
        Click(chat.Find("ExitButton"));
        Engine.Run(0.2f);
        Assert.Equal(0, Engine.LoadedScene);
    }

    [Fact]
    public void Scoreboard_KeepsThirtyMatchesNewestFirst()
    {
        // Thirty records are stored, i = 0 to 29, with i = 0 first. The loss puts its Single
        // record in front and drops the last, so records[29] becomes the i = 28 record and the
        // count stays 30.
        PlayerPrefs.SetString("Scores", string.Join(";", Enumerable.Range(0, 30).Select(i => "Eve," + i + ",0,d,t,Ann,1")));
        var player = SinglePlayerGame();
        Engine.Trigger(player, Enemy(c => c.dog));
        var records = PlayerPrefs.GetString("Scores").Split(';');
        Assert.Equal(30, records.Length);
        Assert.StartsWith("Single,", records[0]);
        Assert.Equal("Eve,28,0,d,t,Ann,1", records[29]);
    }

    [Fact]
    public void ScorePost_WithAnotherSecret_IsRefused()
    {
        // The server's AddScore hashes name + score + its own secret with MD5. With a secret that
        // differs from the game's, the hashes no longer match and the post gets a 403, so the game
        // logs the error and display.php stays empty.
        Environment.SetEnvironmentVariable("SECRET_KEY", "the server's own");
        StartServer();
        var player = SinglePlayerGame();
        Engine.Trigger(player, Enemy(c => c.dog));
        Engine.Frame();
        Assert.Contains("There was an error posting the high score", log.ToString());
        Assert.Equal("", Web("display.php"));
    }

    [Fact]
    public void Flight_TouchPushesTheOwnersPlayerOnly()
    {
        var player = TwoPlayerGame(out var other);
        player.transform.position = new Vector3(0, 0, 0);
        var body = player.GetComponent<Rigidbody>();
        // A touch beginning at x 1000 gives velocity (10, 21) and plays the player's sound, and a
        // moved touch at x 80 gives (0, 42).
        Engine.SetTouches(new Touch { position = new Vector2(1000, 960), phase = TouchPhase.Began });
        Engine.Frame();
        Assert.Equal((10f, 21f), (body.velocity.x, body.velocity.y));
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Engine.SetTouches(new Touch { position = new Vector2(80, 960), phase = TouchPhase.Moved });
        Engine.Frame();
        Assert.Equal((0f, 42f), (body.velocity.x, body.velocity.y));

        // Once Eve owns the view, the test expects the vertical velocity to stay at 42 on the next
        // frame.
        player.GetComponent<PhotonView>().owner = other;
        Engine.Frame();
        Assert.Equal(42f, body.velocity.y);
    }

    [Fact]
    public void ObstaclesAndPickups_MoveFallAreEatenAndRemoved()
    {
        var player = SinglePlayerGame();
        var dog = Enemy(c => c.dog);
        // The dog spawns at x 39, within 3.
        Assert.Equal(39f, dog.transform.position.x, 3f);
        var copy = Enemy(c => c.dog);
        // Writing the dog's state to a stream and reading that stream into a second dog gives both
        // the same position.
        var stream = new PhotonStream(true, null);
        Engine.Call(dog.GetComponent<script_dog>(), "OnPhotonSerializeView", new object[] { stream, null });
        Engine.Call(copy.GetComponent<script_dog>(), "OnPhotonSerializeView", new object[] { new PhotonStream(false, stream.ToArray()), null });
        Assert.Equal(dog.transform.position, copy.transform.position);
        var stray = Enemy(c => c.bassotto_palloncino).transform.GetChild(0).gameObject;
        // Boundary contact removes both a whole dog and a lone balloon child, but only after the
        // next frame.
        Engine.Trigger(dog, GameObject.Find("Boundary"));
        Engine.Trigger(stray, GameObject.Find("Boundary"));
        Engine.Frame();
        Assert.False(dog);
        Assert.False(stray);

        // The prefab's balloon is made clear, so a non-clear spawned balloon shows that its color
        // is set at spawn.
        Find<controller>().bassotto_palloncino.transform.GetChild(0).GetComponent<SpriteRenderer>().color = Color.clear;
        var carrier = Enemy(c => c.bassotto_palloncino);
        var balloon = carrier.transform.GetChild(0).gameObject;
        Assert.NotEqual(Color.clear, balloon.GetComponent<SpriteRenderer>().color);
        // Popping the balloon turns on the carrier's gravity, plays its falling state and scores
        // one point. The balloon is gone after one frame, and the Explosion is gone within a
        // second.
        Engine.Trigger(player, balloon);
        Assert.Equal((true, "falling"), (carrier.GetComponent<Rigidbody>().useGravity, carrier.GetComponent<Animator>().playedState));
        Assert.Equal("score:1", Text("score"));
        Engine.Frame();
        Assert.False(balloon);
        Assert.NotNull(GameObject.Find("Explosion"));
        Engine.Run(1f);
        Assert.Null(GameObject.Find("Explosion"));

        var umbrella = Enemy(c => c.bassotto_ombrello);
        // The umbrella's grandchild object is what triggers the fall state.
        Engine.Trigger(player, umbrella.transform.GetChild(0).GetChild(0).gameObject);
        Assert.Equal("bassotto_ombrello_fall", umbrella.GetComponent<Animator>().playedState);

        var fruit = Enemy(c => c.Pera);
        // The Beak child eating a Pera plays eat, and the background's texture offset has moved
        // past 0.
        Engine.Trigger(player.transform.Find("Beak").gameObject, fruit);
        Assert.Equal("eat", player.GetComponent<Animator>().playedState);
        Assert.True(GameObject.FindGameObjectWithTag("background1").GetComponent<Renderer>().material.mainTextureOffset.x > 0);
    }
}
