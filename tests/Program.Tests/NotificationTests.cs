/*
 * Tests the notification pre-authorization prompt and the local reminders scheduled on pause.
 * Prompt counts each run of the helper's callback in _dismissed, so a test can tell when a prompt
 * flow ends or is skipped. The last prompt time sits in PlayerPrefs under kLastPromptKey; tests
 * set it to move into or out of the cooldown. Dispose removes the key and clears accepted
 * notifications, so the next test starts without a prompt time or acceptance.
 */
using System.Linq;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.OrderBoard;
using Belsavel.UI;
using DeviceServices;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class NotificationTests : ServerTest
{
    private const string kLastPromptKey = "LastSurfaceNotificationPromptTime";

    /// <summary>
    /// xUnit builds a new instance for each test, so this count starts at 0 in every test.
    /// </summary>
    private int _dismissed;

    public override void Dispose()
    {
        PlayerPrefs.DeleteKey(kLastPromptKey);
        DeviceNotifications.NotificationsAccepted = false;
        base.Dispose();
    }

    private static MessageView Shown(string dialog)
    {
        StepUntil(() => GameObject.Find(dialog) != null);
        return GameObject.Find(dialog).GetComponent<MessageView>();
    }

    private bool Prompt(AppPreAuthNotificationPromptHelper helper)
    {
        return helper.PromptPreAuthWithSettings(() => _dismissed++);
    }

    [Fact]
    public void J12_ThePreAuthPromptAsksOnceACooldownAndAcceptingLeadsToTheSettings()
    {
        Start();
        var helper = new AppPreAuthNotificationPromptHelper();

        Assert.True(Prompt(helper));
        // Showing the prompt stores the current time as the last prompt time; the range allows for
        // one second passing.
        Assert.InRange(PushNotificationManager.Instance.LastSurfaceNotificationPromptTime(), TimeUtils.Now - 1, TimeUtils.Now);
        Shown("PreAuthorizationDialog").OnConfirmPressed();
        MessageView settings = Shown("PreAuthorizationSettingDialog");
        // The callback has not run yet; it waits until the settings dialog is closed.
        Assert.Equal(0, _dismissed);
        settings.OnClosePressed();
        StepUntil(() => _dismissed == 1);

        // Within the cooldown nothing is shown, and the callback runs at once.
        Assert.False(Prompt(helper));
        // 2 = one from the finished first flow and one from this skipped prompt, whose callback
        // runs at once.
        Assert.Equal(2, _dismissed);
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("PreAuthorizationDialog"));
    }

    [Fact]
    public void ClosingThePreAuthPromptLogsLater_AcceptedNotificationsAreNotAsked()
    {
        Start();
        var helper = new AppPreAuthNotificationPromptHelper();
        // Refused 30 s after the last prompt and shown after 61 s, so the cooldown is longer than
        // 30 s and no longer than 61 s. The refused prompt already ran the callback once.
        PlayerPrefs.SetString(kLastPromptKey, (TimeUtils.Now - 30).ToString());
        Assert.False(Prompt(helper));
        PlayerPrefs.SetString(kLastPromptKey, (TimeUtils.Now - 61).ToString());
        Assert.True(Prompt(helper));

        MessageView prompt = Shown("PreAuthorizationDialog");
        string log = CaptureLog(() =>
        {
            prompt.OnClosePressed();
            StepUntil(() => _dismissed == 2);
        });
        // Closing counts as "later" and is logged with the view name and Level=1.
        Assert.Contains("ViewName=PreAuthDefault, ChannelContext=", log);
        Assert.Contains("Status=clickLater, Level=1", log);

        PlayerPrefs.DeleteKey(kLastPromptKey);
        // With notifications already accepted, nothing is shown, even with no last prompt time,
        // and the callback runs for a third time.
        DeviceNotifications.NotificationsAccepted = true;
        Assert.False(Prompt(helper));
        Assert.Equal(3, _dismissed);
    }

    [Fact]
    public void J13_PausingSchedulesTheBoardsAndTheManagersRemindersAndResumingCancelsThem()
    {
        ((OrderSlotListMessage)_server.Player["OrderBoardSlotList"]).slots[1].readyTime = TimeUtils.Now + 40;
        StartScene();
        // The cells made on the last frame start on the next.
        Engine.Step(0.1f);

        // The order slot is ready 40 s ahead, logged as 39 or 40 depending on the time passed; the
        // special customer's reminder comes at 300 s. Resuming cancels both.
        string paused = CaptureLog(() => Engine.SetApplicationPaused(true));
        Assert.Matches("Local notification in (39|40) s: Program: New orders are on the board.", paused);
        Assert.Contains("Local notification in 300 s: Program: A special customer is waiting.", paused);
        Assert.Contains("Local notifications cancelled: 2", CaptureLog(() => Engine.SetApplicationPaused(false)));
    }

    [Fact]
    public void AnUnknownSpecialCustomerLeavesTheOthersReminders()
    {
        ((AppConstantsMessage)_server.Content["AppConstants"]).NotificationSpecialCustomersIds.Insert(0, 9599999);
        Start();
        // An unknown id is put first in the list, yet the lookup returns exactly one reminder, for
        // the known customer.
        Assert.Equal(9500001, LootCustomerManager.Instance.GetScheduledNotification().Single().Id);
    }
}
