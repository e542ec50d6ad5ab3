/*
 * Tests that EventManager delivers broadcast events to listeners attached to each event kind's
 * shared event, and that Messenger reaches its listeners through both the enum form and the string
 * form, including from the BroadcastMessage state behaviour. The engine is reset in the
 * constructor because the class shares the "Engine" collection.
 */
using System.Collections.Generic;
using Belsavel.Events;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EventTests
{
    public EventTests()
    {
        UnityEngine.Engine.Reset();
    }

    // Attaches as the quest tasks do: to the shared event of each kind.
    private class ItemListener : IEventListener
    {
        /// <summary>
        /// Holds events in the order they were received, so the asserts can check both the order
        /// and the types.
        /// </summary>
        public readonly List<IEvent> Received = new List<IEvent>();

        public void AttachToEvents()
        {
            EventManager.AttachListenerToEvent(CollectIngredientEvent.GetSharedEvent(), this);
            EventManager.AttachListenerToEvent(PurchaseItemEvent.GetSharedEvent(), this);
        }

        public void OnEventReceived(IEvent eventReceived) { Received.Add(eventReceived); }

        public void DetachFromEvents()
        {
            EventManager.DetachListenerForEvent(CollectIngredientEvent.GetSharedEvent(), this);
            EventManager.DetachListenerForEvent(PurchaseItemEvent.GetSharedEvent(), this);
        }
    }

    [Fact]
    public void J26_AttachedListenerReceivesIngredientAndPurchaseEvents()
    {
        var listener = new ItemListener();
        var detached = new ItemListener();
        listener.AttachToEvents();
        detached.AttachToEvents();
        detached.DetachFromEvents();

        // A new event instance reaches the listeners of its kind's shared event. DiscoveryEvent
        // has no listener here, so only two events arrive.
        EventManager.BroadcastEvent(new CollectIngredientEvent(7));
        EventManager.BroadcastEvent(new PurchaseItemEvent(9));
        EventManager.BroadcastEvent(new DiscoveryEvent(3));
        listener.DetachFromEvents();

        Assert.Equal(2, listener.Received.Count);
        var collected = Assert.IsType<CollectIngredientEvent>(listener.Received[0]);
        Assert.Equal(7, collected.ItemId);
        // The constructor that takes only an item id sets Quantity to 1.
        Assert.Equal(1, collected.Quantity);
        Assert.Equal(9, Assert.IsType<PurchaseItemEvent>(listener.Received[1]).ItemId);
        Assert.Empty(detached.Received);
    }

    [Fact]
    public void MessengerStringAndTypeFormsReachTheListeners()
    {
        int calls = 0;
        System.Action handler = () => calls++;
        Messenger.AddListener(Messenger.MessageType.CellReenterEditMode, handler);

        var behaviour = ScriptableObject.CreateInstance<BroadcastMessage>();
        behaviour.timing = BroadcastTiming.OnStateEnter;
        behaviour.broadcastedMessage = "CellReenterEditMode";
        // With OnStateEnter timing, entering the state broadcasts and leaving it does not. The
        // count is 1 from the enter plus 1 from the direct broadcast. The unknown name and the
        // broadcast after removal add nothing.
        behaviour.OnStateEnter(null, default(AnimatorStateInfo), 0);
        behaviour.OnStateExit(null, default(AnimatorStateInfo), 0);
        Messenger.Broadcast(Messenger.MessageType.CellReenterEditMode);
        Messenger.Broadcast("NoSuchMessage");
        Messenger.RemoveListener(Messenger.MessageType.CellReenterEditMode, handler);
        Messenger.Broadcast(Messenger.MessageType.CellReenterEditMode);

        Assert.Equal(2, calls);
    }
}
