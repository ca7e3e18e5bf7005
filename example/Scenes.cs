// The engine's part that its scenes play: each scene of the build, by build index, made in code
// from blank placeholders wired as the scripts expect, with the buttons calling what the scene's
// buttons call. The example and the tests load these same scenes.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every builder both creates the scene's objects and fills the public fields the game scripts
/// read, so a field a builder does not set keeps its default value when those scripts run.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build index 0 is the menu and 1 to 3 are the game scenes; Program calls this before its
    /// first Engine.LoadScene.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, Menu);
        Engine.RegisterScene(1, Versus);
        Engine.RegisterScene(2, CoopFruit);
        Engine.RegisterScene(3, CoopEndless);
    }

    /// <summary>Presses the active button of that name.</summary>
    public static void Press(string buttonName) => GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// The parent may be any component, since only its transform is used, so a Transform, a Text or
    /// a panel's transform all serve; with null the object stays at the scene root.
    /// </summary>
    static GameObject Obj(string name, Component parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Makes a child object carrying only T and hands back that component.
    /// </summary>
    static T Add<T>(string name, Component parent) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    static Text Label(string name, Component parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The caption Text sits on the button's own object, and a listener is added only when an
    /// action is given, so buttons such as the invitation row's Join and Decline do nothing from
    /// here.
    /// </summary>
    static Button Btn(string name, Component parent, string text, UnityAction onClick = null)
    {
        var button = Obj(name, parent, typeof(Button), typeof(Text)).GetComponent<Button>();
        button.GetComponent<Text>().text = text;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Pairs the control with an empty Text on the same object; used for input fields and toggles.
    /// </summary>
    static T Field<T>(string name, Component parent) where T : Component
    {
        var go = Obj(name, parent, typeof(T), typeof(Text));
        return go.GetComponent<T>();
    }

    static GameObject Panel(string name, Component parent, bool active)
    {
        var panel = Obj(name, parent);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// Hides the current panel before showing the next, so the two never show together; given the
    /// same object twice, it ends up active.
    /// </summary>
    static void Switch(GameObject from, GameObject to)
    {
        from.SetActive(false);
        to.SetActive(true);
    }

    // ---- 0: the menu ----

    static void Menu()
    {
        // The MainCamera tag is what Camera.main and tag lookups for the camera go by.
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        Obj("Admob", null, typeof(admob_script));
        Obj("OneSignal", null, typeof(onesignalmanager));
        Obj("CloudMessaging", null, typeof(cloudmessaging_script));
        Obj("SceneLoader", null, typeof(LoadScene));
        var canvas = Obj("Canvas", null).transform;
        // The NetworkManager shares its object with an AudioSource and a PhotonView, and every
        // panel built below except the photo panel is also stored in one of its fields.
        var nm = Obj("NetworkManager", null, typeof(AudioSource), typeof(PhotonView), typeof(NetworkManager)).GetComponent<NetworkManager>();

        // Only the menu and the invitation confirmation panel start active; the rest are shown by
        // the buttons below.
        var menu = nm.menupanel = Panel("MenuPanel", canvas, true);
        var namePanel = nm.NamePlayerPanel = Panel("NamePlayerPanel", canvas, false);
        var settings = nm.playersettingsingle = Panel("SettingsPanel", canvas, false);
        var single = nm.SinglePlayerPanel = Panel("SinglePlayerPanel", canvas, false);
        var multi = nm.MultiPlayerPanel = Panel("MultiPlayerPanel", canvas, false);
        var scores = nm.scorepanel = Panel("ScorePanel", canvas, false);
        var highScores = nm.HSpanel = Panel("HighScorePanel", canvas, false);
        var rooms = nm.PanelRomms = Panel("RoomsPanel", canvas, false);
        var friends = nm.FindFriendPanel = Panel("FindFriendPanel", canvas, false);
        // Left active so that tag lookups, which in Unity skip inactive objects, can find it by
        // its confirmplayer tag; it is hidden by the zero scale set further down instead.
        var confirm = nm.ConfirmPlayPanel = Panel("ConfirmPlayPanel", canvas, true);
        var notifications = nm.NotificationPanel = Panel("NotificationPanel", canvas, false);
        var created = nm.CreatedGamePanel = Panel("CreatedGamePanel", canvas, false);
        // Kept only in a local, opened by the camera button and given to the camera script at the
        // end.
        var photo = Panel("PhotoPanel", canvas, false);
        nm.createdgamepanel = created.transform;

        // Both mode buttons first set the manager's mode and then lead to the one shared name
        // panel.
        Btn("SinglePlayerButton", menu.transform, "Single player", () => { nm.setSingleplayer(); Switch(menu, namePanel); });
        Btn("TwoPlayersButton", menu.transform, "Two players", () => { nm.notSingleplayer(); Switch(menu, namePanel); });
        Btn("ScoreButton", menu.transform, "Score", () => Switch(menu, scores));
        Btn("HighScoreButton", menu.transform, "High scores", () => Switch(menu, highScores));
        Btn("NotificationsButton", menu.transform, "Notifications", () => Switch(menu, notifications));
        nm.numeronotifiche_text = Label("NotificationCount", menu.transform, "0");
        Btn("ExitButton", menu.transform, "Exit", nm.quit_application);
        nm.pallinorosso = Panel("RedDot", menu.transform, false);

        // The name script sits on the name panel itself, which is where Program looks it up with
        // GetComponent.
        var names = namePanel.AddComponent<nameplayerpanel_script>();
        Label("NameTitle", namePanel.transform, "Insert your name");
        Field<InputField>("NameInput", namePanel.transform);
        Btn("NameBackButton", namePanel.transform, "Back", () => Switch(namePanel, menu));
        // Continue goes to registername; the settings panel handed to the script two lines down is
        // the one Program checks to learn whether the name was accepted.
        Btn("NameContinueButton", namePanel.transform, "Continue", names.registername);
        names.warning = Label("NameWarning", namePanel.transform);
        names.playersettingpanel = settings;

        Label("SettingsTitle", settings.transform, "Settings");
        // Continue only hides the settings panel; the button is also kept on the manager.
        nm.btnContinue = Btn("SettingsContinueButton", settings.transform, "Continue", () => settings.SetActive(false));
        Btn("SettingsBackButton", settings.transform, "Back", () => Switch(settings, menu));
        nm.notification_state = Label("NotificationState", settings.transform);
        Btn("ColorLeftButton", settings.transform, "<", nm.select_left_color);
        Btn("ColorRightButton", settings.transform, ">", nm.select_right_color);
        nm.m_Toggle = Field<Toggle>("FaceToggle", settings.transform);
        nm.music_Toggle = Field<Toggle>("MusicToggle", settings.transform);
        nm.notification_Toggle = Field<Toggle>("NotificationToggle", settings.transform);
        // Each toggle's value change goes to its own handler on the manager.
        nm.m_Toggle.onValueChanged.AddListener(nm.ChangeToggleValue);
        nm.music_Toggle.onValueChanged.AddListener(nm.ChangeToggleValueMusic);
        nm.notification_Toggle.onValueChanged.AddListener(nm.ChangeToggleValueNotification);
        // The Head image's colour is what Program prints after pressing the right colour button.
        nm.testa_ui = Obj("Head", settings.transform, typeof(Image));
        nm.papero_noface = Obj("NoFace", settings.transform, typeof(Image));
        nm.mask_testa_ui = Obj("Mask", settings.transform, typeof(Image));
        // This RawImage is also given to the photo panel's camera script at the end of the menu.
        nm.profile_display = Add<RawImage>("ProfileDisplay", settings.transform);
        nm.button_cam = Btn("CameraButton", settings.transform, "Camera", () => photo.SetActive(true));

        Label("SingleTitle", single.transform, "Single player");
        Label("SingleNameHint", single.transform, "Insert name");
        Btn("SingleBackButton", single.transform, "Back", () => Switch(single, menu));
        Btn("PlayButton", single.transform, "Play", nm.singlePlayer);
        nm.inputFieldSingle = Field<InputField>("InputFieldSingle", single.transform);

        Label("MultiTitle", multi.transform, "Two players");
        Label("MultiNameHint", multi.transform, "Insert name");
        // The chained assignment gives the manager and the name script the same two-player field,
        // and the next line gives the name script the manager's single-player field, so both
        // scripts read one pair of inputs.
        nm.inputFieldMulti = names.inputFieldMulti = Field<InputField>("InputFieldMulti", multi.transform);
        names.inputFieldSingle = nm.inputFieldSingle;
        // The Random button's object is kept on the manager and later passed to the rooms panel
        // script as its start button.
        nm.startBtn = Btn("RandomButton", multi.transform, "Random", nm.randomGame).gameObject;
        // Going back from two players calls notmultiplayer before switching panels.
        Btn("MultiBackButton", multi.transform, "Back", () => { nm.notmultiplayer(); Switch(multi, menu); });
        nm.waiting_text = Label("WaitingText", multi.transform);
        nm.players_connected = Label("PlayersConnected", multi.transform);
        Label("ChallengeHint", multi.transform, "..or challenge a random player..");
        // Find, Rooms, Notifications and Join only open their panel on top, without hiding the
        // two-player panel as Switch would.
        nm.multistartBtn = Btn("FindButton", multi.transform, "Find", () => friends.SetActive(true)).gameObject;
        nm.creaRoomBtn = Btn("RoomsButton", multi.transform, "Rooms", () => rooms.SetActive(true)).gameObject;
        Btn("MultiNotificationsButton", multi.transform, "Notifications", () => notifications.SetActive(true));
        nm.joinRoomBtn = Btn("JoinRoomButton", multi.transform, "Join", () => rooms.SetActive(true));

        Label("ScoreTitle", scores.transform, "Score");
        Btn("ScoreBackButton", scores.transform, "Back", () => Switch(scores, menu));
        // The score list's own transform is its content panel, and each row it adds is made from
        // the ScoreRow template.
        var scoreList = Add<Content_script>("ScoreContent", scores.transform);
        Btn("DeleteScoresButton", scores.transform, "Delete", scoreList.delete_score);
        scoreList.contentPanel = scoreList.transform;
        scoreList.prefab = ScoreRow();

        // The high-score controller sits on the panel itself, where Program reads its longString;
        // its GUIStyle is a default one.
        var hs = highScores.AddComponent<hs_controller>();
        hs.TextHS = Label("HighScoreText", highScores.transform);
        hs.mystyle = new GUIStyle();
        Btn("HighScoreBackButton", highScores.transform, "Back", () => Switch(highScores, menu));
        Btn("HighScoreRefreshButton", highScores.transform, "Refresh", hs.postdati);

        // The rooms panel script gets the panel, the two-player panel, the Random button and the
        // manager's object in one tuple assignment.
        var roomsBack = rooms.AddComponent<panelroom_script>();
        (roomsBack.panelroom, roomsBack.multiplayerpanel, roomsBack.startButton, roomsBack.networkmanager) = (rooms, multi, nm.startBtn, nm.gameObject);
        Btn("RoomsBackButton", rooms.transform, "Back", roomsBack.exit);
        var roomList = Add<ContentPanelRooms_script>("RoomsContent", rooms.transform);
        roomList.contentPanel = roomList.transform;
        // A row template with a Button and the room item script; its label child and the
        // created-game panel are filled before it becomes the list's prefab.
        var roomRow = Engine.Prefab(new GameObject("RoomRow", typeof(Button), typeof(RoomListItem_script)));
        var roomItem = roomRow.GetComponent<RoomListItem_script>();
        roomItem.nameRoomLabel = Label("RoomName", roomRow.transform);
        roomItem.createdgamepanel = created.transform;
        roomList.prefab = roomRow;

        Label("FriendNameHint", friends.transform, "Insert name");
        var search = Field<InputField>("FriendSearch", friends.transform);
        Btn("FriendsBackButton", friends.transform, "Back", () => friends.SetActive(false));
        var friendList = Add<content_findfriends_script>("FriendsContent", friends.transform);
        friendList.contentPanel = friendList.transform;
        // Friend rows likewise carry a Button and a script whose user label is the row's only
        // child.
        var friendRow = Engine.Prefab(new GameObject("FriendRow", typeof(Button), typeof(Image_friend_item_script)));
        friendRow.GetComponent<Image_friend_item_script>()._user = Label("FriendName", friendRow.transform);
        friendList.prefab = friendRow;

        confirm.tag = "confirmplayer";
        confirm.transform.localScale = new Vector2(0, 0);
        var invite = confirm.AddComponent<confirm_play_script>();
        invite.labeltitle = Label("ConfirmTitle", confirm.transform, "You are about to invite...");
        Btn("ConfirmBackButton", confirm.transform, "Back", () => { invite.disconnetti1(); invite.Panel_disaappear(); });
        invite.continue_button = Btn("ConfirmContinueButton", confirm.transform, "Continue", invite.sendmessage).gameObject;
        invite.friendtoinvite_label = Label("ConfirmFriendName", confirm.transform).gameObject;
        invite.notification_label = Label("ConfirmNotificationLabel", confirm.transform);

        Label("NotificationTitle", notifications.transform, "Notifications");
        Btn("NotificationBackButton", notifications.transform, "Back", () => Switch(notifications, menu));
        var warning = Label("NotificationWarning", notifications.transform);
        // Like the confirmation panel, the warning stays active so it can be found by its tag, and
        // is hidden by a zero scale.
        warning.tag = "warning";
        warning.transform.localScale = new Vector2(0, 0);
        var invitations = Add<content_notification_script>("NotificationContent", notifications.transform);
        invitations.contentPanel = invitations.transform;
        // Invitation rows have no Button of their own; their Join and Decline children are buttons
        // with no listener here.
        var invitationRow = Engine.Prefab(new GameObject("InvitationRow", typeof(Image_notification_item_script)));
        invitationRow.GetComponent<Image_notification_item_script>()._user_from = Label("From", invitationRow.transform);
        Btn("Join", invitationRow.transform, "Join");
        Btn("Decline", invitationRow.transform, "Decline");
        invitations.prefab = invitationRow;

        // The created-game script gets its own panel and the two-player panel through the tuple
        // further down, and Exit calls its exit.
        var createdScript = created.AddComponent<createdGamePanel_script>();
        Label("CreatedTitle", created.transform, "Game created");
        Label("CreatedLabel", created.transform, "Wait for player 2");
        createdScript.waiting_text = Label("CreatedWaitingText", created.transform);
        Btn("CreatedExitButton", created.transform, "Exit", createdScript.exit);
        (createdScript.createdpanel, createdScript.multiplayerpanel) = (created, multi);

        // The camera script gets a RawImage on the photo panel and also the settings panel's
        // profile image; its four buttons call its methods.
        var camera = photo.AddComponent<PhotoCaptureExample>();
        camera.display = Add<RawImage>("CameraDisplay", photo.transform);
        camera.profile_display = nm.profile_display;
        Btn("CameraStartStopButton", photo.transform, "Start/Stop", camera.startStopCamera);
        Btn("CameraSwapButton", photo.transform, "Swap", camera.swapCamera);
        Btn("TakePhotoButton", photo.transform, "Take photo", camera.takePhoto);
        Btn("PhotoBackButton", photo.transform, "Back", () => photo.SetActive(false));
    }

    /// <summary>
    /// One label per field of the score row script, eight in all; Program prints the text of every
    /// Text in each row, so these labels are what it shows.
    /// </summary>
    static GameObject ScoreRow()
    {
        var row = Engine.Prefab(new GameObject("ScoreRow", typeof(Image_script)));
        var item = row.GetComponent<Image_script>();
        item.mynameLabel = Label("MyName", row.transform);
        item.myname_win = Label("MyNameWin", row.transform);
        item.scoreText = Label("MyScore", row.transform);
        item.nameLabel = Label("EnemyName", row.transform);
        item.enemy_win = Label("EnemyWin", row.transform);
        item.enemyscorelabel = Label("EnemyScore", row.transform);
        item.dataText = Label("Date", row.transform);
        item.oraLabel = Label("Time", row.transform);
        return row;
    }

    // ---- 1, 2 and 3: the game scenes ----

    static void GameCommon()
    {
        // Shared by all three game scenes: a camera, a background, five collider objects and a
        // canvas with labels and a chat panel, most of them tagged for lookup.
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var background = Obj("Background", null, typeof(Renderer), typeof(scroll));
        background.tag = "background1";
        Obj("Boundary", null, typeof(BoxCollider), typeof(destroyer)).tag = "boundary";
        Obj("Sotto", null, typeof(BoxCollider)).tag = "sotto";
        Obj("Sopra", null, typeof(BoxCollider)).tag = "sopra";
        Obj("Road", null, typeof(BoxCollider), typeof(strada_script)).tag = "strada";
        Obj("DogBoundary", null, typeof(BoxCollider), typeof(destroybyboundary));
        var canvas = Obj("Canvas", null, typeof(control_canvas)).transform;
        // Program reads the score and gameovertext1 labels by these tags.
        Label("Score", canvas).tag = "score";
        Label("GameOverText", canvas).tag = "gameovertext";
        Label("GameOverText1", canvas).tag = "gameovertext1";
        Label("TextMessage", canvas);
        var chat = Obj("ChatPanelDralavex", canvas, typeof(chatpaneldralavex_script)).transform;
        // Each of the chat panel's five children is deactivated right after it is made, so the
        // panel starts with none of them showing.
        foreach (var part in new[] { Obj("Timer", chat), Label("TitleChat", chat, "Chat").gameObject, Btn("ExitButton", chat, "Exit").gameObject,
                                     Btn("SendButton", chat, "Send").gameObject, Field<InputField>("InputFieldMessage", chat).gameObject })
            part.SetActive(false);
    }

    static GameObject Template(string name, int layer, params Type[] components)
    {
        var go = Engine.Prefab(new GameObject(name, components));
        go.layer = layer;
        return go;
    }

    /// <summary>
    /// Enemies all go on layer 9, which is how Program tells them apart from other colliders, and
    /// carry a collider, rigidbody, audio source and animator next to their script.
    /// </summary>
    static GameObject Enemy<T>(string name) where T : MonoBehaviour =>
        Template(name, 9, typeof(T), typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource), typeof(Animator));

    /// <summary>
    /// Each call makes a new explosion template, so every pickup gets its own.
    /// </summary>
    static GameObject Explosion() => Template("Explosion", 0, typeof(ParticleSystem), typeof(destroy_particle));

    // A carrier whose pickup sits below it, at the depth its pickup script looks for it.
    static GameObject Carrier<TCarrier, TPickup>(string name, int depth) where TCarrier : MonoBehaviour where TPickup : MonoBehaviour
    {
        var carrier = Enemy<TCarrier>(name);
        // Gravity is off for carriers only; other enemies keep Unity's default of gravity on.
        carrier.GetComponent<Rigidbody>().useGravity = false;
        var holder = carrier;
        // depth counts levels below the carrier: with 1 the loop does not run and the pickup is a
        // direct child; with 2 one holder is added and the pickup is a grandchild, as for
        // bassotto_paracadute and bassotto_ombrello.
        for (int i = 1; i < depth; i++) holder = Obj(name + "_holder", holder.transform);
        var pickup = Obj(name + "_pickup", holder.transform, typeof(SpriteRenderer), typeof(SphereCollider), typeof(AudioSource), typeof(TPickup));
        // Pickups use layer 10, the same as fruits.
        pickup.layer = 10;
        // Reflection sets the pickup script's public field named Explosion; a TPickup without such
        // a public field makes GetField return null and this line throw.
        typeof(TPickup).GetField("Explosion").SetValue(pickup.GetComponent<TPickup>(), Explosion().GetComponent<ParticleSystem>());
        return carrier;
    }

    static GameObject Fruit(string name)
    {
        var fruit = Template(name, 10, typeof(denaro_script), typeof(SphereCollider), typeof(AudioSource));
        // Program finds fruits by their denaro_script rather than by this tag.
        fruit.tag = "denaro";
        return fruit;
    }

    static void Player()
    {
        // Tagged Player, as Program looks it up, and on layer 8, apart from enemies on 9 and
        // pickups on 10.
        var player = new GameObject("Player_giallo", typeof(player_control), typeof(player_movements), typeof(PhotonView), typeof(Rigidbody),
            typeof(Animator), typeof(AudioSource), typeof(SphereCollider), typeof(BoxCollider)) { tag = "Player", layer = 8 };
        var control = player.GetComponent<player_control>();
        var movements = player.GetComponent<player_movements>();
        // A second AudioSource, apart from the one made with the object, is the death sound for
        // both scripts.
        control.sound_dead = movements.sound_dead = player.AddComponent<AudioSource>();
        movements.sound_fly = new AudioClip();
        // Both player scripts get the same Head object, as they do the Name text below.
        control.testa_obj = movements.testa_obj = Obj("Head", player.transform, typeof(Renderer));
        control.corpo_obj = Obj("Body", player.transform, typeof(Renderer));
        control.mask_papero = Obj("Mask", player.transform, typeof(Renderer));
        control.scritta = movements.scritta = Obj("Name", player.transform, typeof(TextMesh));
        control.photo = Obj("Photo", player.transform, typeof(SpriteRenderer));
        Obj("Beak", player.transform, typeof(BoxCollider), typeof(boxcollider_script), typeof(becco_script));
        // The player built here is also registered as a resource under its own name.
        Engine.AddResource("Player_giallo", player);
    }

    static void Versus()
    {
        GameCommon();
        Player();
        var c = Obj("Controller", null, typeof(PhotonView), typeof(AudioSource), typeof(controller)).GetComponent<controller>();
        c.acquilotto = Enemy<acquilotto_script>("acquilotto");
        c.bassotto_palloncino = Carrier<bassotto_palloncino_script, palloncino_script>("bassotto_palloncino", 1);
        c.bassotto_razzo = Enemy<bassotto_razzo_script>("bassotto_razzo");
        c.bassotto_paracadute_new = Carrier<bassotto_paracadute_script, paracadute_script>("bassotto_paracadute", 2);
        c.uccelletto_piccolo = Enemy<acquilotto_script>("uccelletto_piccolo");
        c.uccelletto_blu = Enemy<acquilotto_script>("uccelletto_blu");
        // The three birds share acquilotto_script and all get speed 8.
        foreach (var bird in new[] { c.acquilotto, c.uccelletto_piccolo, c.uccelletto_blu }) bird.GetComponent<acquilotto_script>().speed = 8f;
        c.bassotto_ombrello = Carrier<bassotto_ombrello_script, ombrello_script>("bassotto_ombrello", 2);
        c.dog = Enemy<script_dog>("dog");
        // Only this scene's dog is tagged dog; the endless scene's dog is not.
        c.dog.tag = "dog";
        c.bassotto_running = Enemy<bassotto_running_script>("bassotto_running");
        c.bassotto_skate = Enemy<bassotto_skate_script>("bassotto_skate");
        c.bassotto_auto = Enemy<bassotto_auto_script>("bassotto_auto");
        c.dog_skate_still = Enemy<dog_skate_still_script>("dog_skate_still");
        (c.Mela, c.Banana, c.Pera) = (Fruit("Mela"), Fruit("Banana"), Fruit("Pera"));
        (c.composizione4, c.deserto_sprite, c.cityscape) = (new Texture2D(1, 1) { name = "composizione4" }, new Texture2D(1, 1) { name = "deserto" }, new Texture2D(1, 1) { name = "cityscape" });
    }

    static void CoopFruit()
    {
        // This scene builds no player and gives its controller only the three fruits and one
        // texture.
        GameCommon();
        var c = Obj("Controller2", null, typeof(PhotonView), typeof(controller2)).GetComponent<controller2>();
        (c.Mela, c.Banana, c.Pera) = (Fruit("Mela"), Fruit("Banana"), Fruit("Pera"));
        c.composizione4 = new Texture2D(1, 1) { name = "composizione4" };
    }

    static void CoopEndless()
    {
        GameCommon();
        // This controller gets fewer enemy templates than the versus one, with script_dog1 for its
        // dog, and no player is built here.
        var c = Obj("Controller3", null, typeof(PhotonView), typeof(controller3)).GetComponent<controller3>();
        c.acquilotto = Enemy<acquilotto_script>("acquilotto");
        c.acquilotto.GetComponent<acquilotto_script>().speed = 8f;
        c.bassotto_palloncino = Carrier<bassotto_palloncino_script, palloncino_script>("bassotto_palloncino", 1);
        c.bassotto_razzo = Enemy<bassotto_razzo_script>("bassotto_razzo");
        c.bassotto_paracadute = Carrier<bassotto_paracadute_script, paracadute_script>("bassotto_paracadute", 2);
        c.dog = Enemy<script_dog1>("dog");
        c.bassotto_running = Enemy<bassotto_running_script>("bassotto_running");
        c.bassotto_skate = Enemy<bassotto_skate_script>("bassotto_skate");
        (c.Mela, c.Banana, c.Pera) = (Fruit("Mela"), Fruit("Banana"), Fruit("Pera"));
        c.composizione4 = new Texture2D(1, 1) { name = "composizione4" };
    }
}
