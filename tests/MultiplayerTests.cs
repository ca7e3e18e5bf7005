/*
 * Exercises the Photon side of the menu: random matches, the room list, friend search, sending
 * invitations and answering received ones. PhotonNetwork.HostRemoteRoom creates rooms as another
 * device would, and rows posted through Web come from other users. Each test then checks the room
 * joined, the scene loaded, the panel text, or the invitation rows left on the web service.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MultiplayerTests : GameTest
{
    [Fact]
    public void RandomMatch_JoinsAnOpenRoomAndStarts()
    {
        // The settings continue button opens the multiplayer panel; hosting a remote room makes
        // the connected-players label read 1.
        Menu();
        Assert.True(nm.creaRoomBtn.GetComponent<Button>().interactable);
        nm.playersettingsingle.SetActive(true);
        Scenes.Press("SettingsContinueButton");
        Assert.True(nm.MultiPlayerPanel.activeSelf);
        PhotonNetwork.HostRemoteRoom("42", "Eve");
        Assert.Equal("1", nm.players_connected.text);

        // RandomButton joins the open room 42 straight away, and scene 1 loads on the next frame.
        Scenes.Press("RandomButton");
        Assert.Equal("42", PhotonNetwork.room.Name);
        Engine.Frame();
        Assert.Equal(1, Engine.LoadedScene);
    }

    [Theory]
    [InlineData("en_US.UTF-8", "..waiting for someone..")]
    [InlineData("it_IT.UTF-8", "..in attesa di qualcuno..")]
    public void RandomMatch_NoOpenRoom_CreatesANumberedRoomAndWaits(string lang, string waiting)
    {
        SetLanguage(lang);
        Menu();
        nm.MultiPlayerPanel.SetActive(true);
        // With no room to join, a room named by a number from 1 to 999 is created and the waiting
        // panel shows the localized text; leaving resets that text to the English default and
        // returns to the multiplayer panel.
        Scenes.Press("RandomButton");
        Assert.InRange(int.Parse(PhotonNetwork.room.Name), 1, 999);
        Assert.True(nm.CreatedGamePanel.activeSelf);
        Assert.False(nm.MultiPlayerPanel.activeSelf);
        Assert.Equal(waiting, nm.CreatedGamePanel.GetComponent<createdGamePanel_script>().waiting_text.text);

        Scenes.Press("CreatedExitButton");
        Assert.False(PhotonNetwork.inRoom);
        Assert.True(nm.MultiPlayerPanel.activeSelf);
        Assert.Equal("..Waiting second Player..", nm.CreatedGamePanel.GetComponent<createdGamePanel_script>().waiting_text.text);
    }

    [Fact]
    public void RoomList_OneRowPerVisibleRoom_AClickJoins()
    {
        Menu();
        PhotonNetwork.HostRemoteRoom("7", "Eve");
        // Room 8 is hidden, so only 7 is listed; room 9 joins the list on the next frame, and
        // clicking its row joins it.
        PhotonNetwork.HostRemoteRoom("8", "Zed", visible: false);
        nm.PanelRomms.SetActive(true);
        Engine.Frame();
        Assert.Equal(new[] { "7" }, nm.PanelRomms.GetComponentsInChildren<RoomListItem_script>().Select(r => r.getname()));
        PhotonNetwork.HostRemoteRoom("9", "Ann");
        Engine.Frame();
        var rows = nm.PanelRomms.GetComponentsInChildren<RoomListItem_script>();
        Assert.Equal(new[] { "7", "9" }, rows.Select(r => r.getname()));

        Click(rows[1]);
        Assert.Equal("9", PhotonNetwork.room.Name);
        Engine.Frame();
        Assert.Equal(1, Engine.LoadedScene);
    }

    [Fact]
    public void RoomList_OutsideTheLobby_IsEmpty()
    {
        Menu();
        PhotonNetwork.HostRemoteRoom("7", "Eve");
        // After disconnecting, the list stays empty although room 7 still exists; the log text is
        // matched exactly as it is spelled.
        PhotonNetwork.Disconnect();
        Assert.Contains("on diconnected from photon", log.ToString());
        nm.PanelRomms.SetActive(true);
        Engine.Frame();
        Assert.Empty(nm.PanelRomms.GetComponentsInChildren<RoomListItem_script>());
    }

    [Fact]
    public void RoomList_FullRoom_ShowsTheFailedJoin()
    {
        Menu();
        // A room with space for one player, already held by Eve, refuses the join, and the waiting
        // text shows the refusal.
        PhotonNetwork.HostRemoteRoom("7", "Eve", maxPlayers: 1);
        nm.PanelRomms.SetActive(true);
        Engine.Frame();
        Click(nm.PanelRomms.GetComponentsInChildren<RoomListItem_script>()[0]);
        Engine.Frame();
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal("Sorry, but you can not join this game.\n Try changing game name", nm.waiting_text.text);
    }

    [Fact]
    public void FindFriends_ListsMatchesAndAClickOpensTheConfirmPanel()
    {
        Web("adduser.php", "userid", "a", "username", "Ann");
        Web("adduser.php", "userid", "b", "username", "Bob");
        Menu();
        nm.FindFriendPanel.SetActive(true);
        Engine.Frame();
        Assert.Equal(new[] { "Ann", "Bob" }, nm.FindFriendPanel.GetComponentsInChildren<Image_friend_item_script>().Select(r => r._user.text));
        var search = nm.FindFriendPanel.GetComponentsInChildren<content_findfriends_script>()[0];
        // GetNameUsers filters the rows by the typed text after a short delay; "Bo" leaves only
        // Bob, and a blank query lists both again.
        search.GetNameUsers("Bo");
        Engine.Run(0.2f);
        var rows = nm.FindFriendPanel.GetComponentsInChildren<Image_friend_item_script>();
        Assert.Equal(new[] { "Bob" }, rows.Select(r => r._user.text));

        // Clicking a friend while disconnected reconnects Photon, opens the confirm panel at full
        // scale and stores the friend's id and name in static fields.
        PhotonNetwork.Disconnect();
        Click(rows[0]);
        Assert.Equal(1f, nm.ConfirmPlayPanel.transform.localScale.x);
        Assert.Equal("Bob", nm.ConfirmPlayPanel.transform.GetChild(3).GetComponent<Text>().text);
        Assert.Equal(("b", "Bob"), (confirm_play_script.friendtoinvite_id, confirm_play_script.friendtoinvite_name));
        Assert.True(PhotonNetwork.connected);

        search.GetNameUsers("  ");
        Engine.Run(0.2f);
        Assert.Equal(2, nm.FindFriendPanel.GetComponentsInChildren<Image_friend_item_script>().Length);
    }

    [Fact]
    public void InviteFriend_PushesMakesAHiddenRoomAndStoresTheInvitation()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Web("adduser.php", "userid", "me", "username", "Ann");
        Menu();
        (confirm_play_script.friendtoinvite_id, confirm_play_script.friendtoinvite_name) = ("bob", "Bob");
        var invite = Find<confirm_play_script>();
        // Continue makes a hidden two-player room numbered 1 to 9999, sends a push with one
        // recipient and stores the invitation on the service as inviter name and room followed by
        // ;.
        Scenes.Press("ConfirmContinueButton");
        Engine.Frame();

        var room = PhotonNetwork.room;
        Assert.False(room.IsVisible);
        Assert.Equal(2, room.MaxPlayers);
        Assert.InRange(int.Parse(room.Name), 1, 9999);
        Assert.Contains("\"recipients\":1", log.ToString());
        Assert.Equal("Ann," + room.Name + ";", Web("getallnotification.php", "userid", "bob"));
        Assert.Equal(" Good!! waiting for Bob", invite.friendtoinvite_label.GetComponent<Text>().text);
        Assert.False(invite.continue_button.GetComponent<Button>().interactable);

        // Back disconnects and deletes the stored invitation; the continue button becomes usable
        // again once Photon reconnects.
        Scenes.Press("ConfirmBackButton");
        Engine.Frame();
        Assert.False(PhotonNetwork.connected);
        Assert.Equal("", Web("getallnotification.php", "userid", "bob"));
        PhotonNetwork.ConnectUsingSettings("0.1");
        Assert.True(invite.continue_button.GetComponent<Button>().interactable);
    }

    [Fact]
    public void ReceivedInvitations_JoinEntersTheInvitersRoom()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Web("adduser.php", "userid", "eve", "username", "Eve");
        // The invitation with an empty author gets no row, so only Eve's is listed; joining enters
        // room 77 and deletes only that invitation, leaving ,76; on the service.
        Web("createnotification.php", "userid", "me", "author", "", "password_game", "76");
        Web("createnotification.php", "userid", "me", "author", "eve", "password_game", "77");
        PhotonNetwork.HostRemoteRoom("77", "Eve", visible: false);
        Menu();
        Scenes.Press("NotificationsButton");
        Engine.Run(0.3f);
        var rows = nm.NotificationPanel.GetComponentsInChildren<Image_notification_item_script>();
        Assert.Equal(new[] { "Eve" }, rows.Select(r => r.Getname()));

        Click(rows[0].transform.GetChild(1));
        Assert.Equal("77", PhotonNetwork.room.Name);
        Assert.Equal(",76;", Web("getallnotification.php", "userid", "me"));
        Engine.Frame();
        Assert.Equal(1, Engine.LoadedScene);
    }

    [Fact]
    public void ReceivedInvitations_DeclineAndAGoneGame_RemoveRowAndInvitation()
    {
        Environment.SetEnvironmentVariable("ONESIGNAL_USER_ID", "me");
        Web("createnotification.php", "userid", "me", "author", "eve", "password_game", "77");
        Web("createnotification.php", "userid", "me", "author", "zed", "password_game", "78");
        Menu();
        Scenes.Press("NotificationsButton");
        Engine.Run(0.3f);
        var rows = nm.NotificationPanel.GetComponentsInChildren<Image_notification_item_script>();
        // A further poll with an unchanged list keeps the same row objects.
        Engine.Run(5.2f);
        Assert.Equal(rows, nm.NotificationPanel.GetComponentsInChildren<Image_notification_item_script>());

        // Child 2 of a row declines and child 1 joins; room 77 was never hosted, so the join fails
        // with a warning that shrinks away after about two seconds, and by the end both rows and
        // both invitations are gone.
        Click(rows[1].transform.GetChild(2));
        Click(rows[0].transform.GetChild(1));
        Engine.Frame();
        Assert.False(PhotonNetwork.inRoom);
        Assert.Equal("Sorry, seems this game is gone!", Text("warning"));
        Assert.Equal(1f, GameObject.FindGameObjectWithTag("warning").transform.localScale.x);
        Engine.Run(2.1f);
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("warning").transform.localScale.x);
        Engine.Run(2.5f);
        Assert.Empty(nm.NotificationPanel.GetComponentsInChildren<Image_notification_item_script>());
        Assert.Equal("", Web("getallnotification.php", "userid", "me"));
    }
}
