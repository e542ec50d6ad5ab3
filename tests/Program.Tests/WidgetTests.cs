/*
 * Exercises UI widgets on their own: each test resets the engine, builds the widget directly and
 * moves time with Step, which advances the given number of frames of 0.1 s each. The widgets are
 * driven through their pointer, animator-state and selection callbacks, and the tests check
 * positions, events and counters after known spans of time. Flying icons, the popup follower and
 * the countdown are checked against those spans, for example 0.2 s after two steps. The collection
 * view test uses TestCollectionCell and TestCollectionProvider from the end of the file; the
 * provider sizes every element the same and records which indexes are set up and cleaned up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class WidgetTests
{
    public WidgetTests()
    {
        Engine.Reset();
    }

    private static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.1f);
        }
    }

    [Fact]
    public void J18_FlyingIconsFlyOneAfterAnotherAndReportTheEndOnce()
    {
        int loaded = 0;
        int completed = 0;
        // Three icons leave 0.2 s apart and each flies for 0.5 s, so icon i leaves at 0.2·i s and
        // lands at 0.2·i + 0.5 s.
        var config = new FlyingUIObjectViewControllerConfig
        {
            count = 3,
            prefabName = "TestFlyingIcon",
            startWorldPosition = new Vector3(10f, 20f, 0f),
            targetWorldPosition = new Vector3(110f, 220f, 0f),
            duration = 0.5f,
            delay = 0.2f,
            viewLoadedCallback = () => loaded++,
            completionCallback = () => completed++
        };

        FlyingUIObjectViewController.Present(new FlyingUIObjectViewController(config));
        // After 0.2 s every icon is loaded; icon 0 is in flight, and icon 2 (leaving at 0.4 s) is
        // still at the start and invisible.
        Step(2);
        List<FlyingUIObjectView> icons = ViewManagerRegistry.MainViewManager.GetComponentsInChildren<FlyingUIObjectView>().ToList();
        Assert.Equal(3, loaded);
        Assert.Equal(3, icons.Count);
        // Delays 0, 0.2 and 0.4: the first icon is on its way, the last has not left.
        Assert.InRange(icons[0].transform.localPosition.x, 11f, 109f);
        Assert.Equal(new Vector3(10f, 20f, 0f), icons[2].transform.localPosition);
        Assert.Equal(0f, icons[2].GetComponent<CanvasGroup>().alpha);

        // At 0.7 s icon 0 has landed (0.5 s) and is hidden, while icon 2 lands only at 0.9 s, so
        // completion has not fired yet.
        Step(5);
        Assert.False(icons[0].gameObject.activeSelf);
        Assert.True(icons[2].gameObject.activeSelf);
        Assert.Equal(0, completed);

        // At 1.1 s every icon has landed, and completion has fired once for the whole group.
        Step(4);
        Assert.Equal(1, completed);
        Assert.All(icons, icon => Assert.False(icon.gameObject.activeSelf));
        Assert.All(icons, icon => Assert.Equal(new Vector3(110f, 220f, 0f), icon.transform.localPosition));
    }

    [Fact]
    public void J19_PopupFollowsItsBoardObjectUntilTheObjectIsGone()
    {
        var mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        mainCamera.tag = "MainCamera";
        var stove = new GameObject("Stove");
        stove.transform.position = new Vector3(1f, 0f, 0f);

        FloatingPrefab.PopupPrefabFollower("TestFollowPopup", stove.transform);
        Step(1);
        Transform popup = ViewManagerRegistry.MainViewManager.transform.Find("TestFollowPopup");
        Assert.True(popup.gameObject.activeInHierarchy);
        // The popup's screen position matches the camera's projection of the stove; only x and y
        // are compared.
        Assert.Equal((Vector2)mainCamera.WorldToScreenPoint(stove.transform.position), (Vector2)popup.position);

        stove.transform.position = new Vector3(-2f, 3f, 0f);
        Step(1);
        // After the stove moves, one step is enough for the popup to follow it.
        Assert.Equal((Vector2)mainCamera.WorldToScreenPoint(stove.transform.position), (Vector2)popup.position);

        UnityEngine.Object.Destroy(stove);
        Step(2);
        // Destroying the object it follows removes the popup within two steps.
        Assert.True(popup == null);
    }

    [Fact]
    public void CountdownLabelCallsBackOnceAtZero()
    {
        var label = new GameObject("Timer", typeof(RectTransform)).AddComponent<CountdownLabel>();
        var updates = new List<long>();
        int completions = 0;

        // Counts down from 2; the formatter sets the text at once, and each remaining value is
        // passed to the update callback.
        label.SetupCountdown(2, s => s + "s", updates.Add, () => completions++);
        Assert.Equal("2s", label.text);
        // Thirty steps of 0.1 s run the countdown well past 0, yet it completes only once, with
        // updates 2, 1, 0.
        Step(30);

        Assert.Equal(1, completions);
        Assert.Equal(new long[] { 2, 1, 0 }, updates);
        Assert.Equal("0s", label.text);

        // A stopped countdown never completes.
        label.RestartCountdown();
        label.StopCountdown();
        Step(30);
        Assert.Equal(1, completions);
    }

    [Fact]
    public void CollectionViewReloadMakesOneElementPerIndexAndKeepsOneSelection()
    {
        // Index 2 is selected before the reload, and AllowDeselection is false, so a cell can't be
        // turned off by a second tap.
        var collectionView = new GameObject("List", typeof(RectTransform)).AddComponent<CollectionView>();
        var provider = new TestCollectionProvider { Count = 3 };
        collectionView.DataProvider = provider;
        collectionView.ElementCallbackSubscriber = provider;
        collectionView.ElementSelector.AllowDeselection = false;
        collectionView.ElementSelector.SelectedIndex = 2;

        collectionView.ReloadData();
        List<TestCollectionCell> cells = collectionView.GetComponentsInChildren<TestCollectionCell>().ToList();
        // The reload makes one cell per index, sets each one up and marks the preselected cell.
        Assert.Equal(new[] { 0, 1, 2 }, cells.Select(c => c.Index));
        Assert.Equal(new[] { 0, 1, 2 }, provider.SetUp);
        Assert.Equal(new[] { false, false, true }, cells.Select(c => c.Selected));

        // The player picks cell 0: it alone is selected, and it can't be deselected.
        cells[0].Selected = true;
        cells[0].OnElementSelected(cells[0], true);
        // Selecting cell 0 moves the single selection to it and clears cell 2.
        Assert.Equal(0, collectionView.ElementSelector.SelectedIndex);
        Assert.False(cells[2].Selected);
        cells[0].OnElementSelected(cells[0], false);
        // A deselect request is refused, so cell 0 stays selected.
        Assert.True(cells[0].Selected);

        // A reload with fewer elements reuses the first views and removes the rest.
        provider.Count = 2;
        collectionView.ReloadData();
        Step(1);
        Assert.Equal(cells.Take(2), collectionView.GetComponentsInChildren<TestCollectionCell>());
        // The first two cell objects are kept, but all three indexes are cleaned up, the reused
        // ones included. The order is sorted because cleanup order is not checked.
        Assert.Equal(new[] { 0, 1, 2 }, provider.CleanedUp.OrderBy(i => i));
    }

    [Fact]
    public void ToggleSetByCodeIsNotATouch()
    {
        var toggle = new GameObject("Toggle", typeof(RectTransform)).AddComponent<Toggle>();
        var touched = new List<bool>();
        // The listener records whether each change came from a touch.
        toggle.onValueChanged.AddListener(on => touched.Add(toggle.WasTouched()));

        toggle.SetIsOn(true);
        toggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));

        // SetIsOn does not count as a touch, and the click does; the click also flips the toggle
        // back off.
        Assert.Equal(new[] { false, true }, touched);
        Assert.False(toggle.isOn);
    }

    private class HoldRecorder : IHoldHandler
    {
        public readonly List<string> Events = new List<string>();
        public void OnBeginHold() { Events.Add("begin"); }
        public void OnEndHold() { Events.Add("end"); }
    }

    [Fact]
    public void J21_APressHeldPastTheDelayBeginsAHoldThatTheReleaseEnds()
    {
        var recorder = new HoldRecorder();
        var handler = new GameObject("Held").AddComponent<HoldHandler>();
        // The hold starts 0.5 s after the press.
        handler.HoldDelay = 0.5f;
        handler.Listener = recorder;

        handler.OnPointerDown(null);
        Step(3);
        // After 0.3 s the delay has not passed, so nothing is reported.
        Assert.Empty(recorder.Events);
        Step(3);
        // After 0.6 s the hold has begun; the release then ends it at once, without a step.
        Assert.Equal(new[] { "begin" }, recorder.Events);
        handler.OnPointerUp(null);
        Assert.Equal(new[] { "begin", "end" }, recorder.Events);

        // A drag before the delay cancels the press: nothing is reported, not even on release.
        handler.OnPointerDown(null);
        handler.OnDrag(null);
        Step(10);
        handler.OnPointerUp(null);
        Assert.Equal(new[] { "begin", "end" }, recorder.Events);
    }

    [Fact]
    public void J23_AnAnimatorStateBroadcastsItsMessageAtItsTimingOnly()
    {
        int heard = 0;
        Action listener = () => heard++;
        Messenger.AddListener(Messenger.MessageType.CellReenterEditMode, listener);
        try
        {
            // The state broadcasts only on exit; entering and updating stay silent.
            var state = ScriptableObject.CreateInstance<BroadcastMessage>();
            state.timing = BroadcastTiming.OnStateExit;
            state.broadcastedMessage = "CellReenterEditMode";
            state.OnStateEnter(null, default(AnimatorStateInfo), 0);
            state.OnStateUpdate(null, default(AnimatorStateInfo), 0);
            Assert.Equal(0, heard);
            state.OnStateExit(null, default(AnimatorStateInfo), 0);
            Assert.Equal(1, heard);

            // A name that matches no message type broadcasts nothing and does not throw.
            state.broadcastedMessage = "NoSuchMessage";
            state.OnStateExit(null, default(AnimatorStateInfo), 0);
            Assert.Equal(1, heard);
        }
        finally
        {
            // Messenger is reached statically, so the listener is removed even when an assertion
            // fails and cannot count messages in other tests.
            Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, listener);
        }
    }

    private class FeaturedButton : IFeaturedButtonDescriptor
    {
        public string ButtonImageName { get; set; }
        public long TimeRemaining { get; set; }
        public int Pressed;
        public void ButtonAction() { Pressed++; }
        /// <summary>
        /// Buttons are ordered by TimeRemaining, smallest first.
        /// </summary>
        public int CompareTo(IFeaturedButtonDescriptor other) { return TimeRemaining.CompareTo(other.TimeRemaining); }
    }

    [Fact]
    public void J27_OfTwoFeaturedButtonsTheFirstInOrderShowsAndActs()
    {
        var manager = new FeaturedButtonManager();
        var later = new FeaturedButton { ButtonImageName = "later.png", TimeRemaining = 90 };
        var sooner = new FeaturedButton { ButtonImageName = "sooner.png", TimeRemaining = 30 };
        manager.Add(later);
        manager.Add(sooner);

        // The button with 30 left comes before the one with 90, even though it was added second,
        // and only it receives the action.
        Assert.Equal("sooner.png", manager.CurrentButtonImageName);
        Assert.Equal(30, manager.CurrentTimeRemaining);
        manager.CurrentButtonAction();
        Assert.Equal(1, sooner.Pressed);
        Assert.Equal(0, later.Pressed);

        manager.Remove(sooner);
        // Removing the current button makes the next one in order current.
        Assert.Equal("later.png", manager.CurrentButtonImageName);
    }
}

/// <summary>
/// Holds only the state the collection view sets: its index, its selection flag and the callback it
/// uses to report selection.
/// </summary>
public class TestCollectionCell : MonoBehaviour, ICollectionViewElement, ISelectableElement
{
    public int Index { get; set; }
    public bool Selected { get; set; }
    public ElementSelectionCallback OnElementSelected { get; set; }
}

/// <summary>
/// Count can be changed between reloads. Every element gets the same name and a fixed size of 100
/// by 50 with no flexible size, and set-up and clean-up record the element's index.
/// </summary>
public class TestCollectionProvider : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
{
    public int Count;
    public readonly List<int> SetUp = new List<int>();
    public readonly List<int> CleanedUp = new List<int>();

    public int GetElementsCount() { return Count; }
    public string GetElementName(int index) { return "TestCollectionCell"; }
    public Size GetElementSize(int index) { return new Size(100f, 50f); }
    public Size GetElementMinSize(int index) { return new Size(100f, 50f); }
    public int GetElementFlexibleWidth(int index) { return 0; }
    public int GetElementFlexibleHeight(int index) { return 0; }
    public void OnSetupElement(ICollectionViewElement element) { SetUp.Add(element.Index); }
    public void OnCleanupElement(ICollectionViewElement element) { CleanedUp.Add(element.Index); }
}
