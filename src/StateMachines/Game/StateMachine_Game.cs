/*
 * Defines the in-game state machine and the base class for its states. The machine holds the
 * chosen car, the day-or-night flag and the two countdown timers that its states share, and it
 * starts in State_GameInit when built. The base class casts the owning machine to GameStateMachine
 * so that states can read and write those fields.
 */
namespace StateMachines.Game
{
    /// <summary>
    /// 游戏的状态状态机
    /// </summary>
    internal class GameStateMachine : StateMachine
    {
        GameEvent onLobby;
        public int carId;
        public bool dayOrNight;
        public float gameTime;
        public float gameOverTime;
        public GameStateMachine(GameEvent lobby, int carId, bool dayOrNight)
        {
            onLobby = lobby;
            this.carId = carId;
            this.dayOrNight = dayOrNight;
            StartStateMachine(new State_GameInit());
        }

        public void GoLobby()
        {
            // The callback is cleared after it runs, so a second GoLobby does nothing. The machine
            // is closed first, which runs the current state's ExitState before the lobby callback.
            if (onLobby != null)
            {
                CloseStateMachine();
                onLobby();
                onLobby = null;
            }
        }
    }

    /// <summary>
    /// 游戏状态基类
    /// </summary>
    internal abstract class AState : IState {
        private AState lastState;
        protected GameStateMachine stateMachine;
        public abstract IState NextState {
            get;
        }
        internal abstract void InitState();
        public abstract void ExitState();
        public abstract void UpdateState(float deltaTime);

        #region 构造函数
        protected AState()
        {
        }
        public void EnterState(StateMachine stateMachine)
        {
            this.stateMachine = (GameStateMachine)stateMachine; // 将stateMachine转换成相应的类型并赋值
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
