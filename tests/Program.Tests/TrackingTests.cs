/*
 * Checks that data from trackers registered with S8Logger reaches the log captured by CaptureLog.
 * Each row is tagged with the logger's environment and the tracker's category name, followed by
 * the data's fields. Each test first resets the engine and then, like app start-up, sets the
 * environment and registers the trackers. It then asks S8Logger for track data by category and
 * sends that data. Data that was not obtained from S8Logger is not written, and only a warning
 * appears.
 */
using System;
using Belsavel.Core;
using Belsavel.JalneLio;
using Xunit;
using static ServerTest;

[Collection("Engine")]
public class TrackingTests
{
    public TrackingTests()
    {
        // xUnit creates a new instance for each test, so the engine is reset before every test.
        UnityEngine.Engine.Reset();
    }

    /// <summary>
    /// Sets the QA environment, which tags every row "[QA]", and then registers four trackers, each
    /// under its category name.
    /// </summary>
    private static void RegisterTrackersAsAppInit()
    {
        S8Logger.Instance.SetupWithEnvironment(S8LogEnv.S8LogEnvQA);
        S8Logger.Instance.RegisterTracker(new S8LogIAPTracker(), "com.belsavel.prod.iapv2");
        S8Logger.Instance.RegisterTracker(new LogPreAuthNotificationTracker(), "com.belsavel.prod.preauth");
        S8Logger.Instance.RegisterTracker(new S8LogSocialSignOnTracker(), "com.belsavel.prod.realid");
        S8Logger.Instance.RegisterTracker(new TimedOrderTracker(), "com.belsavel.prod.timed_order");
    }

    [Fact]
    public void J25_TimedOrderAndPreAuthRowsReachTheLog()
    {
        RegisterTrackersAsAppInit();

        // Each row lists every field in a fixed order. Fields the test never set still appear,
        // either empty (ChannelContext=) or at their default (FeatureName, OrderSetDifficulty=0).
        string log = CaptureLog(() =>
        {
            TimedOrderTrackData timed = S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>(TimedOrderTracker.CAT_TIMED_ORDER);
            timed.ChannelName = "BoardTaps";
            timed.ViewName = "TimedOrderCell";
            timed.Action = "Click";
            timed.Id = 7;
            timed.Send();

            LogPreAuthNotificationTrackData preAuth = S8Logger.Instance.GetTrackDataWithCategory<LogPreAuthNotificationTrackData>(LogPreAuthNotificationTracker.CAT_PRE_AUTH_NOTIFICATION);
            preAuth.Game = "Bakery2";
            preAuth.ViewName = "PreAuthDefault";
            preAuth.Status = "clickLater";
            preAuth.Level = 3;
            preAuth.Send();
        });

        Assert.Contains("[QA] com.belsavel.prod.timed_order", log);
        Assert.Contains("FeatureName=StandardTimedOrder, ChannelName=BoardTaps, ViewName=TimedOrderCell, Action=Click, Id=7, OrderSetDifficulty=0", log);
        Assert.Contains("[QA] com.belsavel.prod.preauth", log);
        Assert.Contains("Game=Bakery2, ViewName=PreAuthDefault, ChannelContext=, Status=clickLater, Level=3", log);
    }

    [Fact]
    public void TrackDataIsNullForUnregisteredCategoryOrOtherType()
    {
        RegisterTrackersAsAppInit();

        // An unknown category, or a type that does not match the registered tracker's data, gives
        // null. Asking for the JalneLioTrackData base type returns the registered derived data.
        Assert.Null(S8Logger.Instance.GetTrackDataWithCategory<TimedOrderTrackData>("com.belsavel.prod.unknown"));
        Assert.Null(S8Logger.Instance.GetTrackDataWithCategory<S8LogIAPTrackData>(TimedOrderTracker.CAT_TIMED_ORDER));
        Assert.IsType<LogPreAuthNotificationTrackData>(S8Logger.Instance.GetTrackDataWithCategory<JalneLioTrackData>("com.belsavel.prod.preauth"));
    }

    [Fact]
    public void UnboundTrackDataIsNotWritten()
    {
        RegisterTrackersAsAppInit();

        // Data made with new is not bound to a tracker.
        string log = CaptureLog(() => new TimedOrderTrackData { Action = "Click" }.Send());

        Assert.DoesNotContain("com.belsavel.prod.timed_order", log);
        Assert.Contains("not obtained from S8Logger", log);
    }

    [Fact]
    public void ErrorsAndBreadcrumbsReachTheLog()
    {
        // No trackers are registered here; error rows are tagged with the Prod environment.
        S8Logger.Instance.SetupWithEnvironment(S8LogEnv.S8LogEnvProd);

        string log = CaptureLog(() =>
        {
            S8Log.Error("Failed to serve food on: Counter");
            BugsnagExtensions.Instance.LeaveBreadcrumb("Initialize IAP Tracker");
        });

        Assert.Contains("Error: S8Log [Prod] Failed to serve food on: Counter", log);
        Assert.Contains("Initialize IAP Tracker", log);
    }
}
