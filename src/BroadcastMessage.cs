/*
 * Animator state behaviour that sends the configured message through Messenger at one point of its
 * state, chosen by timing: on entry, on every update frame while the state runs, or on exit.
 */
using UnityEngine;

public class BroadcastMessage : StateMachineBehaviour
{
	public BroadcastTiming timing;
	public string broadcastedMessage;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (timing == BroadcastTiming.OnStateEnter)
		{
			Messenger.Broadcast(broadcastedMessage);
		}
	}

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (timing == BroadcastTiming.OnStateUpdate)
		{
			Messenger.Broadcast(broadcastedMessage);
		}
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (timing == BroadcastTiming.OnStateExit)
		{
			Messenger.Broadcast(broadcastedMessage);
		}
	}
}
