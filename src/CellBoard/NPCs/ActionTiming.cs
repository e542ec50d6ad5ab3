namespace Belsavel.CellBoard.NPCs
{
    /// <summary>
    /// Defines when the action is performed.
    /// </summary>
    /// <remarks>
    /// Due to enter, a state machine, of which the animation state is being transitioned to could result in multiple states being transitioned an entered quickly.
    /// Expect that an animation can enter multiple states at one time.
    /// In addition, when trying to enter a state machine, you can expect the state machine start to can be the equal to the state machine end, the initial state, the default state, or the default state of the default state machine.
    /// It is recommended that the initial state is used if trying to trigger when a state machine is entered. For exit, it is recommended that initial state be used.
    /// </remarks>
    public enum ActionTiming
    {
        /// <summary>
        /// Entering a state machine can enter several states in quick succession, so an action tied
        /// to entry may run more than once.
        /// </summary>
        OnStateEnter,
        OnStateMachineEnter,
        OnStateExit,
        OnStateMachineExit
    }
}
