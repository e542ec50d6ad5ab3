/*
 * Drives the social screens on a running scene: the neighbor slider, the add-friends dialog, the
 * message center and the HUD's social figures. Each test starts the game through the ServerTest
 * base. It opens a view by calling its handler and stepping until the named object exists, then
 * reads cells and texts by hierarchy path. Sign-in goes through SocialSignInService: a test
 * accepts a user id before FacebookManager logs in, and with no id accepted the login fails.
 * Dispose closes an open slider and resets the service's sign-in, friends and requests before the
 * base cleanup runs.
 */
using System;
using System.Linq;
using Belsavel.Core;
using Belsavel.Core.Initialization;
using Belsavel.Game;
using Belsavel.Social;
using Belsavel.UI;
using SocialSignIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class NeighborTests : ServerTest
{
    /// <summary>The sign-in stand-in's network and an open slider would outlive the test.</summary>
    public override void Dispose()
    {
        GameObject slider = GameObject.Find("NeighborSlider");
        if (slider != null)
        {
            slider.GetComponent<NeighborView>().OnClosePressed();
        }
        // Null returns the service to failing sign-in, as at the start of J8, and the empty
        // callback re-initializes it for the next test.
        SocialSignInService.AcceptSignIn(null);
        SocialSignInService.Initialize(delegate { });
        SocialSignInService.InvitableFriends.Clear();
        SocialSignInService.Requests.Clear();
        base.Dispose();
    }

    /// <summary>
    /// Presses, steps until the named object appears, then steps once more, so the test reads the
    /// view after a full frame.
    /// </summary>
    private static GameObject Open(Action press, string name)
    {
        press();
        StepUntil(() => GameObject.Find(name) != null);
        Engine.Step(0.1f);
        return GameObject.Find(name);
    }

    private static string[] Cells(GameObject view)
    {
        // Names of collectionContainer's direct children in hierarchy order; each name carries the
        // cell type and its index.
        return view.transform.Find("collectionContainer").Cast<Transform>().Select(cell => cell.name).ToArray();
    }

    private static string Text(GameObject view, string path)
    {
        return view.transform.Find(path).GetComponent<Text>().text;
    }

    private static void SignIn()
    {
        // The id is accepted before Login so that the login succeeds; the step lets its effects
        // reach the HUD.
        SocialSignInService.AcceptSignIn("player_1");
        FacebookManager.Instance.Login();
        Engine.Step(0.1f);
    }

    [Fact]
    public void J7_NeighborButtonOpensTheSliderWithOnlyTheConnectCell()
    {
        HUDView hud = Start();
        // Saved so the test can check that closing the slider returns the HUD to this state.
        HUDStack.State before = HUDStack.Instance.CurrentState;

        GameObject slider = Open(hud.OnNeighborButtonPressed, "NeighborSlider");

        // Not signed in, so the server's two friends stay unlisted.
        Assert.Equal(new[] { "NeighborFBConnectCell_0" }, Cells(slider));
        // Hidden here, unlike the last test, where the player has FacebookUserInfo and the reward
        // view shows.
        Assert.False(slider.transform.Find("collectionContainer/NeighborFBConnectCell_0/RewardView").gameObject.activeSelf);
        Assert.Equal(HUDStack.State.Neighbor, HUDStack.Instance.CurrentState);

        slider.GetComponent<NeighborView>().OnClosePressed();
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("NeighborSlider"));
        Assert.Equal(before, HUDStack.Instance.CurrentState);
    }

    [Fact]
    public void J22_WithoutSocialSupportAddingFriendsShowsComingSoon()
    {
        ((AppConstantsMessage)_server.Content["AppConstants"]).IsFacebookSupported = false;
        Start();

        // With Facebook support off in the content, adding friends opens the coming-soon dialog,
        // which comes with a MainCanvasSnapshot object that closing the dialog removes.
        GameObject dialog = Open(new NeighborViewController().ShowAddsFriend, "SocialComingSoonDialog");
        Assert.NotNull(GameObject.Find("MainCanvasSnapshot"));
        dialog.GetComponent<SocialComingSoonView>().OnClosePressed();
        Engine.Step(0.1f);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the dialog
        // was destroyed; Assert.Null would not see that.
        Assert.True(dialog == null);
        Assert.Null(GameObject.Find("MainCanvasSnapshot"));
    }

    [Fact]
    public void J8_SigningInFromTheSliderListsTheFriendsWhoPlay()
    {
        HUDView hud = Start();
        GameObject slider = Open(hud.OnNeighborButtonPressed, "NeighborSlider");
        var connectCell = slider.transform.Find("collectionContainer/NeighborFBConnectCell_0").GetComponent<NeighborFBConnectView>();

        // No id is accepted yet, so this tap logs a network failure and the slider keeps only the
        // connect cell.
        string log = CaptureLog(() => connectCell.OnItemTapped());
        Assert.Contains("Facebook login failed: network error", log);
        Assert.Equal(new[] { "NeighborFBConnectCell_0" }, Cells(slider));

        SocialSignInService.AcceptSignIn("player_1");
        connectCell.OnItemTapped();
        // After two steps, the connect cell has been replaced by one cell for each of the server's
        // two friends.
        Engine.Step(0.1f);
        Engine.Step(0.1f);

        Assert.Equal(new[] { "NeighborCell_0", "NeighborCell_1" }, Cells(slider));
        GameObject friend = slider.transform.Find("collectionContainer/NeighborCell_1").gameObject;
        Assert.Equal("Friend 2", Text(friend, "nameText"));
        Assert.Equal("5", Text(friend, "LevelView/LevelText"));
        // Offline, so the picture download fails and the fallback picture shows.
        StepUntil(() => friend.transform.Find("neighborImage").GetComponent<Image>().sprite != null);
        Assert.Equal("guide_sam_thumb", friend.transform.Find("neighborImage").GetComponent<Image>().sprite.name);
        // Once signed in, the HUD hides the connect button and shows the message center button.
        Assert.False(hud.transform.Find("SocialConnectButton").gameObject.activeSelf);
        Assert.True(hud.transform.Find("MessageCenterButton").gameObject.activeSelf);
    }

    [Fact]
    public void J9_AddFriendsAsksToSignInThenSendsToAPageOfFriends()
    {
        HUDView hud = Start();
        PlayerPrefs.DeleteAll();

        // Not signed in, quick serve opens the login dialog rather than the add dialog.
        GameObject login = Open(hud.OnQuickServeButtonPressed, "FBLoginDialog");
        Assert.Null(GameObject.Find("NeighborAddDialog"));
        login.GetComponent<MessageView>().OnClosePressed();
        Engine.Step(0.1f);

        // Not signed in, the friends request fails.
        GameObject failed = Open(() => NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(), ViewPresentation.Immediate), "NeighborAddDialog");
        Assert.True(failed.transform.Find("failedView").gameObject.activeSelf);
        Assert.Empty(Cells(failed));
        failed.GetComponent<NeighborAddFriendsView>().OnClosePressed();
        Engine.Step(0.1f);

        SocialSignInService.AcceptSignIn("player_1");
        // With an id accepted, confirming the login dialog signs the player in.
        Open(hud.OnQuickServeButtonPressed, "FBLoginDialog").GetComponent<MessageView>().OnConfirmPressed();
        Engine.Step(0.1f);
        Assert.True(FacebookManager.Instance.IsConnected());
        for (int i = 0; i < 5; i++)
        {
            // Five invitable friends, while a page of the dialog shows three.
            SocialSignInService.InvitableFriends.Add(new SocialFriend("f" + i, "Friend " + i, 0, null));
        }
        GameObject dialog = Open(hud.OnQuickServeButtonPressed, "NeighborAddDialog");
        // The first page, f0 to f2, with every friend preselected.
        Assert.Equal(new[] { "NeighborAddFacebookFriendCell_0", "NeighborAddFacebookFriendCell_1", "NeighborAddFacebookFriendCell_2" }, Cells(dialog));
        Assert.All(dialog.GetComponentsInChildren<NeighborAddFacebookFriendItemView>(), cell => Assert.True(cell.GetComponent<Toggle>().isOn));

        // The player drops one friend, then sends.
        dialog.GetComponentsInChildren<NeighborAddFacebookFriendItemView>()[1].OnToggled(false);
        dialog.GetComponent<NeighborAddFriendsView>().OnSendPressed();
        // Requests go only to the friends still toggled on, and each names the signed-in player as
        // sender.
        Assert.Equal(new[] { "f0", "f2" }, SocialSignInService.Requests.Select(request => request.RecipientId));
        Assert.All(SocialSignInService.Requests, request => Assert.Equal("player_1", request.Sender.Id));
        dialog.GetComponent<NeighborAddFriendsView>().OnClosePressed();
        Engine.Step(0.1f);

        // The next dialog preselects the next page, wrapping round to the first friend.
        GameObject next = Open(hud.OnQuickServeButtonPressed, "NeighborAddDialog");
        Assert.Equal(new[] { "Friend 3", "Friend 4", "Friend 0" }, next.GetComponentsInChildren<NeighborAddFacebookFriendItemView>().Select(cell => Text(cell.gameObject, "nameText")));
        next.GetComponent<NeighborAddFriendsView>().OnClosePressed();
        Engine.Step(0.1f);
    }

    [Fact]
    public void J15_MessageCenterListsTheGiftsReceived()
    {
        HUDView hud = Start();
        // With no requests yet, the message center opens with no cells.
        GameObject empty = Open(hud.OnMessageCenterButtonPressed, "MessageCenterDialog");
        Assert.Empty(Cells(empty));
        empty.GetComponent<MessageCenterView>().OnClosePressed();
        Engine.Step(0.1f);

        // Two gifts from different friends, with amounts 2 and 1 and a time 600 s ahead, are
        // queued before sign-in, and are listed once the player signs in.
        SocialSignInService.Requests.Add(new SocialRequest("r1", new SocialFriend("friend_1", "Friend 1", 3, null), "player_1", 1100000, 2, TimeUtils.Now + 600));
        SocialSignInService.Requests.Add(new SocialRequest("r2", new SocialFriend("friend_2", "Friend 2", 5, null), "player_1", 1100000, 1, TimeUtils.Now + 600));
        SignIn();

        // The HUD badge counts the two requests.
        Assert.Equal("2", Text(hud.gameObject, "MessageCenterButton/MessageCenterNotification/MessageCenterCount"));
        GameObject dialog = Open(hud.OnMessageCenterButtonPressed, "MessageCenterDialog");
        Assert.Equal(new[] { "SocialCurrencyGiftCell_0", "SocialCurrencyGiftCell_1" }, Cells(dialog));
        GameObject cell = dialog.transform.Find("collectionContainer/SocialCurrencyGiftCell_0").gameObject;
        Assert.Equal("Friend 1", Text(cell, "friendName"));
        Assert.Equal("3", Text(cell, "senderLevel"));
        Assert.Equal("+2 Friend Points", Text(cell, "giftText"));

        // The cell's toggle, as press calls it, selects through the controller: a reload of the
        // list sets the cell from the controller's selected ids.
        var view = cell.GetComponent<SocialCurrencyGiftItemView>();
        var list = dialog.transform.Find("collectionContainer").GetComponent<CollectionView>();
        // On, then off, leaves the id unselected, so the reload turns the toggle off; on again
        // plus a reload turns it on.
        view.OnToggled(true);
        view.OnToggled(false);
        list.ReloadData();
        Assert.False(cell.GetComponent<Toggle>().isOn);
        view.OnToggled(true);
        list.ReloadData();
        Assert.True(cell.GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void HUDSocialFiguresAndLoginRewardFollowThePlayersData()
    {
        // The player's data gets an empty FacebookUserInfo and 4 stored of item 1100000 before
        // start; the quick-serve label then reads 4/10.
        _server.Player["FacebookUserInfo"] = new FacebookUserInfoMessage();
        ((Belsavel.CellBoard.BoardMessage)_server.Player["Board"]).storedItems[1100000] = 4;
        HUDView hud = Start();

        Assert.Equal("4/10", Text(hud.gameObject, "QuickServeButton/SocialLabel"));
        Assert.True(hud.transform.Find("SocialConnectRewardButton").gameObject.activeSelf);
        GameObject slider = Open(hud.OnNeighborButtonPressed, "NeighborSlider");
        Assert.True(slider.transform.Find("collectionContainer/NeighborFBConnectCell_0/RewardView").gameObject.activeSelf);
        Assert.Equal("5", Text(slider, "collectionContainer/NeighborFBConnectCell_0/RewardView/RewardText"));

        // Once signed in, the reward button goes with the connect button.
        SignIn();
        Assert.False(hud.transform.Find("SocialConnectRewardButton").gameObject.activeSelf);
    }
}
