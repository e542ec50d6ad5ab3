namespace Belsavel.Core
{
    /// <summary>
    /// Defines when parameter meant to be set is affected.
    /// </summary>
    /// <remarks>
    /// Due to enter, a state machine, of which the animation state is being transitioned to could result in multiple states being transitioned an entered quickly.
    /// Expect that an animation can enter multiple states at one time.
    /// In addition, when trying to enter a state machine, you can expect the state machine start to can be the equal to the state machine end, the initial state, the default state, or the default state of the default state machine.
    /// It is recommended that the initial state is used if trying to trigger when a state machine is entered. For exit, it is recommended that initial state be used.
    /// </remarks>
    public enum SetParameterTiming
    {
        /// <summary>
        /// Entering a state machine can pass through several states at once, so a parameter set on
        /// entry may be applied more than once per transition.
        /// </summary>
        OnStateEnter,
        OnStateMachineEnter,
        OnStateExit,
        OnStateMachineExit
    }
}
