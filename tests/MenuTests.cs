/*
 * Drives the main menu scene through the shared fixture: each test seeds PlayerPrefs, files,
 * environment settings or web-service rows, loads the menu with Menu(), then presses buttons or
 * calls NetworkManager and panel scripts directly. It then checks UI state, saved prefs and what
 * the web service now returns. Engine.Frame and Engine.Run advance simulated time, so delayed
 * requests and periodic polls finish before the assertions run. Some tests call Menu() a second
 * time to check that values written during the first start are read back on the next one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuStart_RestoresWhatWasSaved()
    {
        // Saved colour index 3 is expected to come back as blue on both the head and the faceless
        // avatar, and toggles saved as 0 restore as off.
        PlayerPrefs.SetString("PlayerName", "Ann");
        PlayerPrefs.SetInt("ColorFace", 3);
        PlayerPrefs.SetInt("ToggleValueFace", 0);
        PlayerPrefs.SetInt("ToggleValueMusic", 0);
        Directory.CreateDirectory(dataPath + "/profilo");
        // A 20-pixel-wide PNG in the profile folder is what the width check below expects to find
        // loaded into profile_display.
        File.WriteAllBytes(dataPath + "/profilo/AvatarPhoto.png", new Texture2D(20, 10).EncodeToPNG());
        // With openscorepanel set to 1 the menu opens on the score panel instead of the main
        // panel, as the last two assertions check.
        NetworkManager.openscorepanel = 1;

        Menu();

        Assert.Equal(("Ann", "Ann", "Ann"), (nm.inputFieldMulti.text, nm.inputFieldSingle.text, PhotonNetwork.playerName));
        Assert.Equal(Color.blue, nm.testa_ui.GetComponent<Image>().color);
        Assert.Equal(Color.blue, nm.papero_noface.GetComponent<Image>().color);
        Assert.False(nm.m_Toggle.isOn);
        Assert.False(nm.music_Toggle.isOn);
        Assert.Equal(20, nm.profile_display.texture.width);
        // The name panel's top edge sits 150 units down, the same offset the banner test finds on
        // the menu panel.
        Assert.Equal(-150f, nm.NamePlayerPanel.GetComponent<RectTransform>().offsetMax.y);
        Assert.True(nm.GetComponent<AudioSource>().isPlaying);
        Assert.True(nm.scorepanel.activeSelf);
        Assert.False(nm.menupanel.activeSelf);
    }

    [Fact]
    public void MenuStart_WithNothingSaved_IsAnonymousAndRed()
    {
        Menu();
        Assert.Equal("Anonymous", PhotonNetwork.playerName);
        Assert.Equal(Color.red, nm.testa_ui.GetComponent<Image>().color);
        // With no saved colour the menu falls back to index 1, red, and writes that index back to
        // PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("ColorFace"));
        Assert.True(nm.menupanel.activeSelf);
    }

    [Fact]
    public void MenuStart_InItalian_LabelsThePanels()
    {
        // The language is read from the LANG variable, so an it_ value switches the labels;
        // positions 0 and 6 are taken from the menu panel's Text children in order.
        SetLanguage("it_IT.UTF-8");
        Menu();
        Assert.Equal("Giocatore singolo", Texts(nm.menupanel.transform)[0]);
        Assert.Equal("Esci", Texts(nm.menupanel.transform)[6]);
        Assert.Equal(" Musica", nm.music_Toggle.GetComponent<Text>().text);
        Assert.Equal("Notifiche", nm.MultiPlayerPanel.transform.Find("MultiNotificationsButton").GetComponent<Text>().text);
        Assert.Equal("Attendi player 2", nm.CreatedGamePanel.transform.GetChild(1).GetComponent<Text>().text);
    }

    [Fact]
    public void PlayerName_IsFilteredSavedAndShared()
    {
        Menu();
        // In " Zoë_9-9 !" the panel's setter drops the spaces, the ë, the underscore and the !,
        // leaving Zo9-9, which is saved, copied into the single-player field and used as the
        // Photon name.
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName(" Zoë_9-9 !");
        Assert.Equal(("Zo9-9", "Zo9-9", "Zo9-9"), (PlayerPrefs.GetString("PlayerName"), nm.inputFieldSingle.text, PhotonNetwork.playerName));

        // NetworkManager.SetPlayerName keeps the space in Max Power, unlike the panel's setter,
        // and fills the multiplayer field.
        nm.SetPlayerName("Max Power");
        Assert.Equal(("Max Power", "Max Power"), (PlayerPrefs.GetString("PlayerName"), nm.inputFieldMulti.text));
    }

    [Fact]
    public void PlayerName_Blank_IsAnonymousAndSavesEmpty()
    {
        Menu();
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName("Ann");
        // A name that filters down to nothing, whether spaces or punctuation, makes the Photon
        // name Anonymous and stores an empty string, while the multiplayer field keeps the earlier
        // Ann.
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName("   ");
        Assert.Equal("Anonymous", PhotonNetwork.playerName);
        nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().SetPlayerName("!!!");
        Assert.Equal("Anonymous", PhotonNetwork.playerName);
        Assert.True(PlayerPrefs.HasKey("PlayerName"));
        Assert.Equal("", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal("Ann", nm.inputFieldMulti.text);
    }

    [Fact]
    public void NameRegistration_PostsNameAndPushIdThenOpensSettings()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "device-1");
        Menu();
        // getusers with name=all returns name;id, pairs, here a single pair tying Ann to this
        // device's push id.
        Register("Ann");
        Assert.Equal("Ann;device-1,", Web("getusers.php?name=all"));
        Assert.False(nm.NamePlayerPanel.activeSelf);
        Assert.True(nm.playersettingsingle.activeSelf);

        // Registering again from the same device id replaces the stored name rather than adding a
        // second pair.
        Register("Anna");
        Assert.Equal("Anna;device-1,", Web("getusers.php?name=all"));
        Assert.True(nm.playersettingsingle.activeSelf);
    }

    [Theory]
    [InlineData("en_GB.UTF-8", "This username already exist! \n Choose another please!")]
    [InlineData("it_IT.UTF-8", "Username esistente! \n Prova un altro username!")]
    public void NameRegistration_NameOfAnother_ShowsTheWarning(string lang, string warning)
    {
        SetLanguage(lang);
        // Another device claims Ann first, so this registration is refused, the warning appears in
        // the language set above and the name panel stays open.
        Web("adduser.php", "userid", "someone-else", "username", "Ann");
        Menu();
        Register("Ann");
        Assert.Equal(warning, nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().warning.text);
        Assert.True(nm.NamePlayerPanel.activeSelf);
        Assert.False(nm.playersettingsingle.activeSelf);
    }

    [Fact]
    public void NameRegistration_WithoutTheServer_OnlyLogs()
    {
        // With the server URL cleared, registering only writes a log line mentioning
        // scores.example, and the panel stays open with an empty warning.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        Menu();
        Register("Ann");
        Assert.Contains("scores.example", log.ToString());
        Assert.True(nm.NamePlayerPanel.activeSelf);
        Assert.Equal("", nm.NamePlayerPanel.GetComponent<nameplayerpanel_script>().warning.text);
    }

    [Fact]
    public void AvatarColour_CyclesAndIsSaved()
    {
        Menu();
        nm.playersettingsingle.SetActive(true);
        // One step right from the default index 1 reaches index 2, green, which is saved at once.
        Scenes.Press("ColorRightButton");
        Assert.Equal(Color.green, nm.testa_ui.GetComponent<Image>().color);
        Assert.Equal(Color.green, nm.papero_noface.GetComponent<Image>().color);
        Assert.Equal(2, PlayerPrefs.GetInt("ColorFace"));
    }

    [Fact]
    public void AvatarColour_WrapsAroundBothWays()
    {
        PlayerPrefs.SetInt("ColorFace", 0);
        Menu();
        // Index 0 is cyan; stepping left wraps it to 6, white, and stepping right from 6 wraps
        // back to 0.
        nm.select_left_color();
        Assert.Equal((Color.white, 6), (nm.testa_ui.GetComponent<Image>().color, PlayerPrefs.GetInt("ColorFace")));
        nm.select_right_color();
        Assert.Equal((Color.cyan, 0), (nm.testa_ui.GetComponent<Image>().color, PlayerPrefs.GetInt("ColorFace")));
    }

    [Fact]
    public void SettingsToggles_TakeEffectAndAreRestored()
    {
        Menu();
        // Turning the face toggle off hides the mask and the camera button, shows the faceless
        // avatar and disables the photo display.
        nm.m_Toggle.isOn = false;
        Assert.Equal((false, true, false, false), (nm.mask_testa_ui.activeSelf, nm.papero_noface.activeSelf, nm.profile_display.enabled, nm.button_cam.gameObject.activeSelf));
        nm.music_Toggle.isOn = false;
        Assert.True(nm.GetComponent<AudioSource>().mute);
        Assert.False(parameter_script.usemusic_param);
        // The notification toggle writes its state into notification_state as sub is:True or sub
        // is:False.
        nm.notification_Toggle.isOn = false;
        Assert.Equal("sub is:False", nm.notification_state.text);
        nm.notification_Toggle.isOn = true;
        Assert.Equal("sub is:True", nm.notification_state.text);

        // The second Menu() re-reads the prefs the toggles wrote: face and music come back off
        // with their effects applied again, and notifications stay on.
        Menu();
        Assert.Equal((false, false, true), (nm.m_Toggle.isOn, nm.music_Toggle.isOn, nm.notification_Toggle.isOn));
        Assert.False(NetworkManager.UseYuorFace);
        Assert.True(nm.GetComponent<AudioSource>().mute);
        Assert.Equal((false, true, false), (nm.mask_testa_ui.activeSelf, nm.papero_noface.activeSelf, nm.button_cam.gameObject.activeSelf));
    }

    [Fact]
    public void InvitationBadge_CountsPendingInvitations()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Menu();
        Assert.False(nm.pallinorosso.activeSelf);
        // Two invitations for this device id are added after start; the 5.2-second run lets the
        // menu fetch the list again, so the badge shows 2.
        Web("createnotification.php", "userid", "me", "author", "a", "password_game", "11");
        Web("createnotification.php", "userid", "me", "author", "b", "password_game", "12");
        Engine.Run(5.2f);
        Assert.Equal("2", nm.numeronotifiche_text.text);
        Assert.True(nm.pallinorosso.activeSelf);
    }

    [Fact]
    public void InvitationBadge_IsRedrawnOnlyWhenTheListChanges()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Web("createnotification.php", "userid", "me", "author", "a", "password_game", "11");
        Menu();
        Assert.Equal("1", nm.numeronotifiche_text.text);
        // Overwriting the label shows whether a redraw happens: a later poll with the same single
        // invitation leaves it alone, and only the deletion brings a redraw to 0 with the badge
        // hidden.
        nm.numeronotifiche_text.text = "drawn before";
        Engine.Run(5.2f);
        Assert.Equal("drawn before", nm.numeronotifiche_text.text);
        Web("deletenotification.php", "author", "a", "password_game", "11");
        Engine.Run(5.2f);
        Assert.Equal("0", nm.numeronotifiche_text.text);
        Assert.False(nm.pallinorosso.activeSelf);
    }

    [Fact]
    public void SinglePlayerStart_LoadsTheGameOffline()
    {
        Menu();
        // Single player goes through name registration and the settings panel before the
        // single-player panel opens; Play then loads build index 1 in Photon offline mode.
        Scenes.Press("SinglePlayerButton");
        Register("Ann");
        Scenes.Press("SettingsContinueButton");
        Assert.True(nm.SinglePlayerPanel.activeSelf);
        Scenes.Press("PlayButton");
        Engine.Frame();
        Assert.Equal(1, Engine.LoadedScene);
        Assert.True(PhotonNetwork.offlineMode);
    }

    [Fact]
    public void PastMatches_ListedNewestFirstAndDeleted()
    {
        // Entries are separated by ; and fields by commas; the first entry, Eve,3,5,...,Ann,1, is
        // expected to be drawn as Ann win 5 against Eve lose 3 with its date and time.
        PlayerPrefs.SetString("Scores", "Eve,3,5,02/01/2026,10:00:00,Ann,1;Single,Player,7,01/01/2026,09:00:00,Ann,0");
        NetworkManager.openscorepanel = 1;
        Menu();
        var rows = nm.scorepanel.GetComponentsInChildren<Image_script>();
        Assert.Equal(2, rows.Length);
        Assert.Equal(new[] { "Ann", "win", "5", "Eve", "lose", "3", "02/01/2026", "10:00:00" }, Texts(rows[0]));
        Assert.Equal("Single", rows[1].nameLabel.text);

        // Deleting empties both the panel and the saved Scores string.
        Scenes.Press("DeleteScoresButton");
        Engine.Frame();
        Assert.Empty(nm.scorepanel.GetComponentsInChildren<Image_script>());
        Assert.Equal("", PlayerPrefs.GetString("Scores"));
    }

    [Fact]
    public void HighScores_ShowTheTableAndScrollByTouch()
    {
        // Each score is posted to addscore.php with the lowercase MD5 hex of name, score and a
        // fixed suffix; the table then comes back as one newline-separated string with Ann's 9
        // above Bob's 3.
        string Hash(string s) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(s))).ToLower();
        Web("addscore.php?name=Bob&score=3&hash=" + Hash("Bob3YOUR_SECRET_KEY") + "&date=01/01/2026");
        Web("addscore.php?name=Ann&score=9&hash=" + Hash("Ann9YOUR_SECRET_KEY") + "&date=02/01/2026");
        Menu();
        Scenes.Press("HighScoreButton");
        Engine.Run(0.2f);
        var hs = nm.HSpanel.GetComponent<hs_controller>();
        Assert.Equal("Ann 9 02/01/2026\nBob 3 01/01/2026\n", hs.longString);

        // A single touch moving 40 units up scrolls the table by the same 40.
        Engine.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, 40) });
        Engine.Frame();
        Assert.Equal(40f, hs.scrollPosition.y);
    }

    [Fact]
    public void AvatarPhoto_SavedRoundAndShown()
    {
        // A solid green 160x120 image is given as the webcam picture.
        var image = new Texture2D(160, 120);
        image.SetPixels(Enumerable.Repeat(Color.green, 160 * 120).ToArray());
        File.WriteAllBytes(dataPath + "/camera.png", image.EncodeToPNG());
        Environment.SetEnvironmentVariable("WEBCAM_IMAGE", dataPath + "/camera.png");
        Menu();
        nm.playersettingsingle.SetActive(true);
        Scenes.Press("CameraButton");
        Scenes.Press("CameraStartStopButton");
        Assert.IsType<WebCamTexture>(Find<PhotoCaptureExample>().display.texture);
        Scenes.Press("TakePhotoButton");
        Engine.Frame();

        // The saved avatar is 100x100 with a transparent corner and a green centre, so the photo
        // is scaled and cut round; its texture is shared through NetworkManager.texture1, and the
        // camera display is released.
        var saved = new Texture2D(1, 1);
        saved.LoadImage(File.ReadAllBytes(dataPath + "/profilo/AvatarPhoto.png"));
        Assert.Equal((100, 100), (saved.width, saved.height));
        Assert.Equal(0f, saved.GetPixels(0, 0, 1, 1)[0].a);
        Assert.Equal(Color.green, saved.GetPixels(50, 50, 1, 1)[0]);
        Assert.Same(NetworkManager.texture1, nm.profile_display.texture);
        Assert.Null(Find<PhotoCaptureExample>().display.texture);

        // Reloading the menu and then starting a single-player game both read the saved 100-pixel
        // photo back.
        Menu();
        Assert.Equal(100, nm.profile_display.texture.width);
        var player = SinglePlayerGame();
        Assert.Equal(100, player.GetComponent<player_control>().photo.GetComponent<SpriteRenderer>().sprite.texture.width);
    }

    [Fact]
    public void TextureScale_InterpolatesBilinearly()
    {
        // Columns alternate black and white; stretched to 3x1 the middle sample falls halfway
        // between them, giving red values 0, 0.5 and 1.
        var tex = new Texture2D(2, 2);
        tex.SetPixels(new[] { Color.black, Color.white, Color.black, Color.white });
        TextureScale.Bilinear(tex, 3, 1);
        Assert.Equal((3, 1), (tex.width, tex.height));
        Assert.Equal(new[] { 0f, 0.5f, 1f }, tex.GetPixels().Select(c => c.r));
    }

    [Fact]
    public void Ads_BannerLaysOutTheMenuAndGoesWithItsObject()
    {
        Menu();
        Assert.True(GoogleMobileAds.AdDevice.BannerShown);
        // While the banner is shown the menu panel's top edge is lowered by 150; destroying the
        // admob object hides the banner again.
        Assert.Equal(new Vector2(0, -150), nm.menupanel.GetComponent<RectTransform>().offsetMax);
        UnityEngine.Object.Destroy(Find<admob_script>().gameObject);
        Engine.Frame();
        Assert.False(GoogleMobileAds.AdDevice.BannerShown);
    }

    [Fact]
    public void Push_StartsAndLogsNotificationsAndMessages()
    {
        // Push start logs a thanks line and reports the device id from the environment; a posted
        // OneSignal notification and a delivered Firebase message each come back as log lines.
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Menu();
        Assert.Contains("Thanks for accepting notifications!", log.ToString());
        Assert.Equal("me", onesignalmanager.getuserID());
        OneSignal.PostNotification(new System.Collections.Generic.Dictionary<string, object>
        {
            ["contents"] = new System.Collections.Generic.Dictionary<string, string> { ["en"] = "hello" },
            ["include_player_ids"] = new System.Collections.Generic.List<string> { "me" },
        }, null, null);
        Assert.Contains("Notification received with text: hello", log.ToString());
        Assert.Contains("Received Registration Token: ", log.ToString());
        Firebase.Messaging.FirebaseMessaging.Deliver(new Firebase.Messaging.FirebaseMessage { From = "server", MessageId = "m1" });
        Assert.Contains("Received a new message from: server", log.ToString());
        Assert.Contains("Message ID: m1", log.ToString());
    }

    [Fact]
    public void SceneSwitch_KeepsTheKeptObjects()
    {
        // The kept loader, a DDOL object, a scoretext_script object and the Player survive loading
        // scene 2, while the NetworkManager is gone after scene 1 and no controller exists after
        // scene 2.
        Menu();
        var loader = Find<LoadScene>();
        UnityEngine.Object.DontDestroyOnLoad(loader);
        loader.start_scene(1);
        Engine.Run(0.2f);
        Assert.Equal(1, Engine.LoadedScene);
        Assert.False(nm);
        var kept = new GameObject("Kept", typeof(DDOL));
        var score = new GameObject("ScoreText", typeof(scoretext_script));
        var player = GameObject.FindGameObjectWithTag("Player");
        loader.start_scene(2);
        Engine.Frame();
        Assert.Equal(2, Engine.LoadedScene);
        Assert.True(kept && score && player);
        Assert.False(Find<controller>());
    }
}
