/*
 * Application state for the lobby. On entry it turns the light on, clears the scene through
 * GameManagers, opens the lobby panel on top, arms its start callback and removes the banner ad.
 * Leaving closes the panel.
 */
using UnityEngine;

namespace StateMachines.Application
{
    class State_Lobby : AState
    {
        private IState next;

        public State_Lobby()
        {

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
            GameManagers.Current.SetLight(true);
            GameManagers.Current.Clear();

            UI_Lobby lobby = UIManager.Instance.GetUI("UI_Lobby", true) as UI_Lobby;
            lobby.Init();
            // The callback is re-armed on every entry, since the panel clears it after one use.
            lobby.SetEvent(GoNext);

            AndroidSDK.Instance.Call_DestroyBannerAd();
        }

        private void GoNext()
        {
            next = new State_SelectCar();
            stateMachine.ChangeState(this);
        }

        public override void ExitState()
        {
            UIManager.Instance.CloseUI("UI_Lobby");
        }

        public override void UpdateState(float deltaTime)
        {
        }
    }
}
