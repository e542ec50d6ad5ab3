/*
 * Drives the game's mode manager and board input through a stepped engine. Modes are enabled with
 * listener objects that hear Will and Did calls around each change. Recorder logs those calls
 * together with whether board design mode was active, so the tests can check their order, which
 * mode is entered when one is disabled, and who stays subscribed. Other tests check that ground
 * and wall edit modes narrow the camera's layer mask and restore it, and how taps reach message
 * handlers, the selection manager and mode handlers. They also check that contextual views and
 * call-to-action taps follow selection and visibility. Each test starts from Engine.Reset.
 */
using System.Collections.Generic;
using Belsavel.CameraTools;
using Belsavel.Game;
using Belsavel.GameModes;
using Belsavel.InputHandling;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BoardInputTests
{
    public BoardInputTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Shorthand for the shared GameModeManager singleton that every test drives.
    /// </summary>
    private static GameModeManager Modes { get { return Singleton<GameModeManager>.Instance; } }

    /// <summary>
    /// Logs every listener call for both board design mode and item edit mode into a list shared by
    /// several recorders, so calls to different listeners interleave in one list. IsSubscribed has
    /// a public setter, so the mode code can set it and the test can read it.
    /// </summary>
    private class Recorder : IGameModeListener<BoardDesignMode>, IGameModeListener<EditableItemEditMode>
    {
        private readonly string _name;
        private readonly List<string> _log;
        public Recorder(string name, List<string> log) { _name = name; _log = log; }
        public bool IsSubscribed { get; set; }
        public void WillEnterGameMode() { Add("WillEnter"); }
        public void DidEnterGameMode() { Add("DidEnter"); }
        public void WillReenterGameMode() { Add("WillReenter"); }
        public void DidReenterGameMode() { Add("DidReenter"); }
        public void WillLeaveGameMode() { Add("WillLeave"); }
        public void DidLeaveGameMode() { Add("DidLeave"); }
        // Each entry also tells whether board design mode was running at that moment.
        private void Add(string call) { _log.Add(_name + " " + call + (GameMode.IsActive<BoardDesignMode>() ? " +" : " -")); }
    }

    /// <summary>Receives the tap in both forms the game's components declare.</summary>
    private class TapReceiverWithArgument : MonoBehaviour
    {
        /// <summary>
        /// Set from the tap message that carries the TappableObject; null until a tap arrives.
        /// </summary>
        public TappableObject Received;
        /// <summary>
        /// Private and behind no interface, so it can only be reached by its name.
        /// </summary>
        private void OnObjectTapEnded(TappableObject tappableObject) { Received = tappableObject; }
    }

    private class TapReceiverWithoutArgument : MonoBehaviour
    {
        /// <summary>
        /// Counts taps. In board design mode this count must stay unchanged, since the tap then
        /// reaches only the mode handler.
        /// </summary>
        public int Taps;
        private void OnObjectTapEnded() { Taps++; }
    }

    private class ProgressView : IContextualCellViewController
    {
        /// <summary>
        /// Static because AddContextualCellBehaviour creates the views from the type alone, so the
        /// test never holds an instance. The test clears it first.
        /// </summary>
        public static readonly List<string> Log = new List<string>();
        public void Configure(MonoBehaviour data) { Log.Add("Configure " + data.name); }
        public void Present() { Log.Add("Present"); }
        public void Dismiss() { Log.Add("Dismiss"); }
    }

    private class CTATarget : ICTATap
    {
        public int Taps;
        public void OnCTATap() { Taps++; }
    }

    private static T AttachHandler<T>(GameObject obj) where T : MonoBehaviour, IGameModeHandler
    {
        // The registry holds one handler of each kind and hands it on to every board object.
        new GameObject("GameModeRegistry").AddComponent<T>().AddHandler(obj);
        // Returns the T that AddHandler put on obj, not the registry's own component; this is null
        // if none was added.
        return obj.GetComponent<T>();
    }

    [Fact]
    public void GameModeListenersHearWillAndDidAroundEachChange()
    {
        var log = new List<string>();
        var a = new Recorder("a", log);
        var b = new Recorder("b", log);
        var c = new Recorder("c", log);

        // The first enable logs WillEnter with "-", as the mode is not yet active, and logs "+"
        // from DidEnter on.
        Modes.EnableGameMode<BoardDesignMode>(a);
        // Enabling the active mode again tells a that it re-enters and b that it enters. Every
        // Will call comes before any Did call, and every entry is "+" because the mode never
        // stops.
        Modes.EnableGameMode<BoardDesignMode>(a, b);
        Assert.Equal(new[] { "a WillEnter -", "a DidEnter +", "a WillReenter +", "b WillEnter +", "a DidReenter +", "b DidEnter +" }, log);

        log.Clear();
        // Makes c a listener of every edit session, registered on the class rather than passed per
        // call.
        EditableItemEditMode.AddListener(c);
        try
        {
            // c is both a listener of every edit session and passed in: it hears each call once.
            Modes.EnableGameMode<EditableItemEditMode>(c);
            // a and b hear WillLeave while board design mode is still active (+) and DidLeave
            // after it has stopped (-). c then enters edit mode with board design mode no longer
            // active.
            Assert.Equal(new[] { "a WillLeave +", "b WillLeave +", "a DidLeave -", "b DidLeave -", "c WillEnter -", "c DidEnter -" }, log);
            // After leaving, a is marked as unsubscribed.
            Assert.False(a.IsSubscribed);

            // Leaving edit mode enters the mode it was enabled from, without its old listeners.
            log.Clear();
            Modes.DisableCurrentGameMode();
            Assert.Equal(new[] { "c WillLeave -", "c DidLeave -" }, log);
            Assert.True(GameMode.IsActive<BoardDesignMode>());
        }
        finally
        {
            // Removed in finally, so c stays registered for no later edit session even if an
            // assert above fails.
            EditableItemEditMode.RemoveListener(c);
        }
    }

    [Fact]
    public void DisablingAModeReturnsToTheModeSetAsPrevious()
    {
        Modes.EnableGameMode<LocalBoardMode>();
        Modes.EnableGameMode<EditableItemEditMode>();
        // Replaces the mode to return to, so leaving edit mode enters BoardDesignMode instead of
        // LocalBoardMode.
        Modes.SetPreviousGameMode<BoardDesignMode>();
        Modes.DisableCurrentGameMode();
        Assert.True(GameMode.IsActive(typeof(BoardDesignMode)));

        // Disabling once more leaves no mode at all; LocalBoardMode is not returned to.
        Modes.DisableCurrentGameMode();
        Assert.False(GameMode.IsActive<GameMode>());
    }

    [Fact]
    public void J10_GroundAndWallEditModesNarrowTheCameraMaskAndRestoreIt()
    {
        // Saved so the mask can be compared after each edit mode ends.
        LayerMask before = CameraController.GetLayerMask();
        var preview = new GameObject("GroundPreview");
        AttachHandler<GroundEditModeHandler>(preview);
        var cell = new GameObject("Cell").AddComponent<TappableObject>();
        var ground = new GameObject("Ground").AddComponent<TappableObject>();
        // Only this object is on the Ground layer, so only it stays tappable while the mask is
        // narrowed.
        ground.gameObject.layer = LayerMask.NameToLayer("Ground");

        // The listeners are the components on preview that listen for GroundEditMode, among them
        // the handler that AttachHandler put there.
        Modes.EnableGameMode<GroundEditMode>(preview.GetComponents<IGameModeListener<GroundEditMode>>());
        Assert.Equal(LayerMask.GetMask("Ground"), (int)CameraController.GetLayerMask());
        // The cell is not on the Ground layer, so its tap is refused while the mask is narrowed.
        Assert.False(cell.Tap());
        Assert.True(ground.Tap());
        Modes.DisableCurrentGameMode();
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        // With the mask restored, the cell is tappable again.
        Assert.True(cell.Tap());

        var wall = new GameObject("WallPreview");
        AttachHandler<WallEditModeHandler>(wall);
        // This dragger is expected to be removed once wall edit mode ends.
        wall.AddComponent<DraggableObjectAlongPlane>();
        Modes.EnableGameMode<WallEditMode>(wall.GetComponents<IGameModeListener<WallEditMode>>());
        Assert.Equal(LayerMask.GetMask("Walls"), (int)CameraController.GetLayerMask());
        Modes.DisableCurrentGameMode();
        // The step comes before both checks; the dragger's removal is only checked after it.
        Engine.Step(0.1f);
        Assert.Equal((int)before, (int)CameraController.GetLayerMask());
        Assert.Null(wall.GetComponent<DraggableObjectAlongPlane>());
    }

    private static int MaskAfterDestroyingInItsMode<THandler, TMode>() where THandler : MonoBehaviour, IGameModeHandler, IGameModeListener<TMode> where TMode : GameMode, new()
    {
        var preview = new GameObject("Preview");
        AttachHandler<THandler>(preview);
        Modes.EnableGameMode<TMode>(preview.GetComponents<IGameModeListener<TMode>>());
        // The mode stays enabled, so only destroying the preview with its handler can restore the
        // mask.
        Object.Destroy(preview);
        // The step carries out the destruction before the mask is read.
        Engine.Step(0.1f);
        return CameraController.GetLayerMask();
    }

    [Fact]
    public void AnEditModeHandlerDestroyedInItsModeRestoresTheCameraMask()
    {
        int before = CameraController.GetLayerMask();
        // The first call leaves ground edit mode enabled, and the second enables wall edit mode on
        // top of it; both must come back to the mask saved at the start.
        Assert.Equal(before, MaskAfterDestroyingInItsMode<GroundEditModeHandler, GroundEditMode>());
        Assert.Equal(before, MaskAfterDestroyingInItsMode<WallEditModeHandler, WallEditMode>());
    }

    [Fact]
    public void ARendererHiderWithNoRenderersAssignedHidesItsChildRenderersWhileTheBoardIsDesigned()
    {
        // The non-generic Resources.Load returns an Object, hence the cast on the instantiated
        // copy.
        var food = (GameObject)Object.Instantiate(Resources.Load("TestFood"));
        // The first Renderer found among the prefab's children is the one the hider is expected to
        // switch off.
        Renderer mesh = food.GetComponentInChildren<Renderer>();
        Modes.EnableGameMode<BoardDesignMode>();
        Assert.False(mesh.enabled);
        Modes.DisableCurrentGameMode();
        Assert.True(mesh.enabled);
    }

    [Fact]
    public void TapReachesBothHandlerFormsAndTheModeHandler()
    {
        var item = new GameObject("Item");
        var withArgument = item.AddComponent<TapReceiverWithArgument>();
        var withoutArgument = item.AddComponent<TapReceiverWithoutArgument>();
        var tappable = item.AddComponent<TappableObject>();
        AttachHandler<BoardDesignModeHandler>(item);
        var listener = new Recorder("item", new List<string>());
        var collider = item.AddComponent<BoxCollider>();
        // Expected to switch the collider off while the board is being designed.
        item.AddComponent<DisableColliderOnDecoration>();

        // Outside any mode, a tap succeeds, reaches both receiver forms and selects the item.
        Assert.True(tappable.Tap());
        Assert.Same(tappable, withArgument.Received);
        Assert.Equal(1, withoutArgument.Taps);
        Assert.True(SelectionManagerSelects(item));

        // In board design mode the tap reaches only BoardDesignModeOnObjectTapEnded, which starts
        // editing the item with its listeners.
        Modes.EnableGameMode<BoardDesignMode>();
        // Entering board design mode already turns the collider off.
        Assert.False(collider.enabled);
        // Tap is called directly, so the disabled collider does not block it; this tap starts item
        // edit mode.
        tappable.Tap();
        Assert.True(GameMode.IsActive<EditableItemEditMode>());
        Assert.True(item.GetComponent<DisableColliderOnDecoration>().IsSubscribed);
        // The collider stays off during edit mode too.
        Assert.False(collider.enabled);
        Assert.Equal(1, withoutArgument.Taps);
        // Leaving edit mode returns to board design mode, from which it was started.
        Modes.DisableCurrentGameMode();
        Assert.True(GameMode.IsActive<BoardDesignMode>());
    }

    private static bool SelectionManagerSelects(GameObject obj)
    {
        return Singleton<SelectionManager>.Instance.IsSelected(obj);
    }

    [Fact]
    public void ContextualViewShowsWhileItsObjectIsSelected()
    {
        ProgressView.Log.Clear();
        var building = new GameObject("Building").AddComponent<TappableObject>();
        var other = new GameObject("Other").AddComponent<TappableObject>();
        ContextualCellBehaviour.AddContextualCellBehaviour<ProgressView>(building);
        // Added a second time, yet the log still shows only one Configure.
        ContextualCellBehaviour.AddContextualCellBehaviour<ProgressView>(building);

        building.Tap();
        building.Tap();
        other.Tap();
        building.Tap();
        new GameObject("Slider").AddComponent<Belsavel.UI.AndroidBackDeselectBehaviour>().OnBackButtonPressed();
        // The four taps and the back press give one Configure and two Present and Dismiss pairs.
        // The back press, made from another object, ends the last presentation.
        Assert.Equal(new[] { "Configure Building", "Present", "Dismiss", "Present", "Dismiss" }, ProgressView.Log);
    }

    [Fact]
    public void CTATapReachesItsStateOnlyWhileShown()
    {
        var board = new GameObject("Board");
        // AddChild creates the CTA object under the board, and the behaviour goes on that child.
        var cta = board.transform.AddChild("CTA").AddComponent<CTATappableBehaviour>();
        var target = new CTATarget();

        // Once shown for the "Ready" state, the CTA's TappableObject forwards a tap to target's
        // OnCTATap.
        cta.ShowTappableCTAForState("Ready", target);
        Assert.True(cta.GetComponent<TappableObject>().Tap());
        Assert.Equal(1, target.Taps);

        cta.HideCTA();
        // Once hidden, a tap is refused and target is not called again.
        Assert.False(cta.GetComponent<TappableObject>().Tap());
        Assert.Equal(1, target.Taps);
    }
}
