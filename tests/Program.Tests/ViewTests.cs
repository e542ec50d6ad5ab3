/*
 * Checks the view layer: the HUD moves in the sibling order when its animator enters a state, and
 * a touch-eating blocker can sit above or below the other views. It also checks the order of the
 * presentation queue and how dialogs report show, hide and dismiss events to their subscribers.
 * Every test starts from a reset engine. Views are created through the main view manager and
 * arrive in a callback, so the tests step the engine until that callback has run.
 */
using System;
using System.Collections.Generic;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ViewTests
{
    public ViewTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Steps at most 100 frames of 0.1 s each (10 s of engine time), stopping early once the
    /// condition holds; the final assert fails the test if it never did.
    /// </summary>
    private static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Engine.Step(0.1f);
        }
        Assert.True(done());
    }

    /// <summary>
    /// The dialog is created asynchronously: the callback stores it, and the engine is stepped
    /// until that has happened.
    /// </summary>
    private static Dialog CreateDialog()
    {
        Dialog dialog = null;
        ViewManagerRegistry.MainViewManager.Create<Dialog>("SocialComingSoonDialog", d => dialog = d);
        StepUntil(() => dialog != null);
        return dialog;
    }

    /// <summary>
    /// Records each event by name in the order it arrives.
    /// </summary>
    private class Recorder : IViewEventSubscriber, IViewShowBeginSubscriber, IViewHideBeginSubscriber, IViewHideEndSubscriber, IViewDismissSubscriber
    {
        public readonly List<string> Events = new List<string>();
        public void OnViewShowBegin(GameObject view) { Events.Add("ShowBegin"); }
        public void OnViewHideBegin(GameObject view) { Events.Add("HideBegin"); }
        public void OnViewHideEnd(GameObject view) { Events.Add("HideEnd"); }
        public void OnViewDismiss(GameObject view) { Events.Add("Dismiss"); }
    }

    [Fact]
    public void J6_HUDStackReparentsHUDWhenAnimatorEntersState()
    {
        ViewManager viewManager = ViewManagerRegistry.MainViewManager;
        HUDHierarchyUtility hud = null;
        viewManager.Create<HUDHierarchyUtility>("TestHUD", h => hud = h);
        StepUntil(() => hud != null);
        Dialog dialog = CreateDialog();
        var adapter = hud.GetComponent<AnimatorStateMachineAdapter>();
        Engine.Step(0.1f);
        Assert.True(adapter.IsInState("Idle"));
        // At idle, the HUD is the first child, below the dialog.
        Assert.Equal(0, hud.transform.GetSiblingIndex());

        HUDStack.Instance.Push(HUDStack.State.Currency);
        Engine.Step(0.1f);
        // Pushing the state alone does not move the HUD.
        Assert.Equal(0, hud.transform.GetSiblingIndex());

        // HUDView sets the trigger of the current state; the HUD moves when the animator enters it.
        adapter.SetTrigger("Currency");
        Engine.Step(0.1f);
        Assert.True(adapter.IsInState("Currency"));
        // Once the animator is in the Currency state, the HUD moves above the dialog.
        Assert.Equal(1, hud.transform.GetSiblingIndex());

        HUDStack.Instance.Remove(HUDStack.State.Currency);
        adapter.SetTrigger("Idle");
        Engine.Step(0.1f);
        Assert.Equal(0, hud.transform.GetSiblingIndex());
        // Back at idle, the HUD returns below the dialog.
        Assert.Equal(1, dialog.transform.GetSiblingIndex());
    }

    [Fact]
    public void J20_TouchEatingViewBlocksAboveTheViewsUntilDismissed()
    {
        CreateDialog();
        var controller = new TouchEatingViewController(TouchEatingViewController.Type.AboveUI);

        TouchEatingViewController.Present(controller);
        StepUntil(() => controller.IsViewShown);
        GameObject blocker = GameObject.Find("TouchEatingView");
        // An AboveUI blocker goes after the dialog, at sibling index 1.
        Assert.Equal(1, blocker.transform.GetSiblingIndex());

        controller.Dismiss();
        Assert.False(controller.IsViewShown);
        // Dismiss hides the blocker at once, without an engine step.
        Assert.False(blocker.activeSelf);

        // The hidden view is handed out again, here below the other views.
        var below = new TouchEatingViewController(TouchEatingViewController.Type.BelowUI);
        TouchEatingViewController.Present(below);
        StepUntil(() => below.IsViewShown);
        Assert.True(blocker.activeSelf);
        Assert.Equal(0, blocker.transform.GetSiblingIndex());
        // The same blocker object is shown again at index 0, so only the dialog and one blocker
        // are attached.
        Assert.Equal(2, ViewManagerRegistry.MainViewManager.GetAttachedViews().Count);
    }

    [Fact]
    public void BackgroundPresentationWaitsForInitializeAndForImmediateToBeRemoved()
    {
        var shown = new List<string>();
        Action immediate = () => shown.Add("immediate");
        ViewPresentationManager.Instance.Push(() => shown.Add("background1"), ViewPresentation.Background);
        ViewPresentationManager.Instance.Push(() => shown.Add("background2"), ViewPresentation.Background);
        ViewPresentationManager.Instance.Push(immediate, ViewPresentation.Immediate);
        Engine.Step(0.1f);
        // Immediate presentations run before Initialize; background ones are held back.
        Assert.Equal(new[] { "immediate" }, shown);

        ViewPresentationManager.Instance.Initialize();
        Engine.Step(0.1f);
        // Initialize alone does not release the background presentations while the immediate one
        // is still queued.
        Assert.Equal(new[] { "immediate" }, shown);

        ViewPresentationManager.Instance.Remove(immediate);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        // The second one waits for the first to be removed as well.
        Assert.Equal(new[] { "immediate", "background1" }, shown);
    }

    [Fact]
    public void HideTellsSubscribersInOrderOnceAndDestroysDialog()
    {
        Dialog dialog = CreateDialog();
        var recorder = new Recorder();
        // The recorder is subscribed twice and Hide is called twice, yet each event is recorded
        // only once, in order.
        dialog.SubscribeToViewEvents(recorder);
        dialog.SubscribeToViewEvents(recorder);

        dialog.Show();
        dialog.Hide();
        dialog.Hide();
        Assert.Equal(new[] { "ShowBegin", "HideBegin", "HideEnd", "Dismiss" }, recorder.Events);

        Engine.Step(0.1f);
        // Unity's overloaded == reports the destroyed dialog as null after one step.
        Assert.True(dialog == null);
    }

    [Fact]
    public void SubscriberUnsubscribedDuringDismissIsNotCalled()
    {
        Dialog dialog = CreateDialog();
        var later = new Recorder();
        var first = new UnsubscribingRecorder(dialog, later);
        // The first subscriber is called before later on dismiss, and it removes later during that
        // call, so later records no "Dismiss".
        dialog.SubscribeToViewEvents(first);
        dialog.SubscribeToViewEvents(later);

        dialog.Show();
        dialog.Hide();
        Assert.Equal(new[] { "ShowBegin", "HideBegin", "HideEnd" }, later.Events);
    }

    private class UnsubscribingRecorder : IViewEventSubscriber, IViewDismissSubscriber
    {
        private readonly Dialog _dialog;
        private readonly Recorder _other;

        public UnsubscribingRecorder(Dialog dialog, Recorder other)
        {
            _dialog = dialog;
            _other = other;
        }

        public void OnViewDismiss(GameObject view)
        {
            _dialog.UnsubscribeToViewEvents(_other);
        }
    }
}
