/*
 * Application state for a running game. On entry it builds a GameStateMachine from the chosen car
 * and map flag, and it forwards each frame's time to that machine. When the game machine calls
 * back, the next state becomes a fresh lobby.
 */
using StateMachines.Game;

using UnityEngine;

namespace StateMachines.Application
{
    class State_Game : AState
    {
        private GameStateMachine gameStateMachine;

        private IState next;

        private int carId;
        private bool dayOrNight;

        public State_Game(int carId, bool dayOrNight)
        {
            this.carId = carId;
            this.dayOrNight = dayOrNight;
        }

        public override IState NextState
        {
            get
            {
                return next;
            }
        }

        protected override void InitState()
        {
            gameStateMachine = new GameStateMachine(GoLobby, carId, dayOrNight);
        }

        private void GoLobby()
        {
            // next is set before this state is handed to ChangeState, so NextState already returns
            // the lobby during that call.
            next = new State_Lobby();
            stateMachine.ChangeState(this);
        }

        public override void UpdateState(float deltaTime)
        {
            gameStateMachine.Update(deltaTime);
        }

        public override void ExitState()
        {
        }
    }
}
