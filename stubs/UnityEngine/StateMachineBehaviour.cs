// Stand-in for the Unity engine's StateMachineBehaviour: a script on an animator state. The
// Animator creates one instance per behaviour entry of each state of its controller and calls
// these methods as it enters, updates and leaves the states (see Animator.cs).
namespace UnityEngine
{
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }
}
