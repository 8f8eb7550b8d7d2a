/*
 * Defines the application-level state machine, which starts in the lobby state as soon as it is
 * built, and the base class for its states. Entering a state casts the generic machine to
 * ApplicationStateMachine, so states can use it by that type, and then runs InitState.
 */
namespace StateMachines.Application
{
    /// <summary>
    /// 整个过程的状态状态机
    /// </summary>
    internal class ApplicationStateMachine : StateMachine {
        public ApplicationStateMachine()
        {
            // State_Lobby's InitState runs inside this constructor, before the caller receives the
            // machine.
            StartStateMachine(new State_Lobby());
        }
    }

    /// <summary>
    /// 游戏状态基类
    /// </summary>
    internal abstract class AState : IState {
        protected ApplicationStateMachine stateMachine;
        protected AState lastState;
        public abstract IState NextState {
            get;
        }
        protected abstract void InitState();
        public abstract void ExitState();
        public abstract void UpdateState(float deltaTime);

        #region 构造函数
        protected AState()
        {
        }
        public void EnterState(StateMachine stateMachine)
        {
            this.stateMachine = (ApplicationStateMachine)stateMachine; // 将stateMachine转换成相应的类型并赋值
            InitState();
        }
        public void EnterState(IState lastState, StateMachine stateMachine)
        {
            this.lastState = (AState)lastState;
            EnterState(stateMachine);
        }
        #endregion
    }
}
