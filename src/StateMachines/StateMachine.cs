/*
 * General state machine that holds one current state, passes each update to it and switches state
 * on request. A state asks for a switch by passing itself to ChangeState. The machine then reads
 * that state's NextState, exits it, keeps it as the last state and enters the new one with the old
 * one as its predecessor.
 */
namespace StateMachines
{
    /// <summary>
    /// 状态机
    /// </summary>
    public class StateMachine {
        private IState mLastState;
        private IState mCurrentState;

        public StateMachine()
        {
        }

        /// <summary>
        /// 开启状态机
        /// </summary>
        /// <param name="startState">初始状态</param>
        internal void StartStateMachine(IState startState)
        {
            if (startState != null)
            {
                this.mCurrentState = startState;
                this.mCurrentState.EnterState(this);
            }
        }

        /// <summary>
        /// 改变状态机内状态
        /// </summary>
        /// <param name="fromState">当前状态</param>
        /// <returns>是否成功</returns>
        internal virtual bool ChangeState(IState fromState)
        {
            // Only the current state can start a change. A call from any other state, or one whose
            // NextState is null, returns false and changes nothing.
            if (fromState != null && mCurrentState != null && fromState.Equals(mCurrentState))
            {
                IState toState = mCurrentState.NextState;

                if (toState != null)
                {
                    if (mCurrentState != null)
                    {
                        mCurrentState.ExitState();
                    }

                    mLastState = mCurrentState;
                    // The new state becomes current before EnterState runs, so its InitState
                    // already counts as current and may call ChangeState itself.
                    mCurrentState = toState;
                    toState.EnterState(mLastState, this);
                    return true;
                }
                else
                {

                    return false;
                }

            }
            return false;
        }
        /// <summary>
        /// 状态更新
        /// </summary>
        /// <param name="deltaTime">间隔时间（一般传Unity的时间间隔）</param>
        internal virtual void Update(float deltaTime)
        {
            if (mCurrentState != null)
            {
                mCurrentState.UpdateState(deltaTime);
            }
        }

        protected void CloseStateMachine()
        {
            // Needs a current state. After closing, Update and ChangeState do nothing until
            // StartStateMachine is called again.
            mCurrentState.ExitState();
            mLastState = null;
            mCurrentState = null;
        }
    }
}
