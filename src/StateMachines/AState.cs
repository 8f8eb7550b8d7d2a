/*
 * Base class for states run by StateMachine. Entering stores the owning machine and then calls the
 * subclass's InitState. The two-argument entry first records the state that was left.
 */
namespace StateMachines
{
    /// <summary>
    /// 游戏状态基类
    /// </summary>
    internal abstract class AState : IState {
        private AState lastState;
        protected StateMachine stateMachine;
        public abstract IState NextState {
            get;
        }
        public abstract void InitState();
        public abstract void UpdateState(float deltaTime);
        public abstract void ExitState();

        #region 构造函数
        protected AState()
        {
        }
        public void EnterState(StateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
            InitState();
        }
        public void EnterState(IState lastState, StateMachine stateMachine)
        {
            // The previous state must derive from this AState, or the cast throws
            // InvalidCastException.
            this.lastState = (AState)lastState;
            EnterState(stateMachine);
        }
        #endregion
    }
}
