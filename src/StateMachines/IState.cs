/*
 * State contract: enter, optionally knowing the previous state, update per elapsed time, exit.
 */
namespace StateMachines
{
    public interface IState
    {
        IState NextState { get; }
        void EnterState(StateMachine stateMachine);
        void EnterState(IState lastState,StateMachine stateMachine);
        void UpdateState(float deltaTime);
        void ExitState();
    }
}
