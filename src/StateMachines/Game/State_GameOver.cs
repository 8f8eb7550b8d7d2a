/*
 * End-of-round state. On entry it resets the stop timer, pauses time and shows the game-over
 * screen with lobby and restart callbacks. It also raises the session count, asks for a rating and
 * removes the banner ad. Leaving unpauses time and closes the screen.
 */
using StateMachines.Game;

namespace StateMachines.Game
{
internal class State_GameOver : AState
{
    private IState next;
    public State_GameOver() { }
    public override IState NextState
    {
        get {
            return next;
        }
    }


    internal override void InitState()
    {
        stateMachine.gameOverTime = 0;
        TimeScale.Pause = true;
        UI_GameOver instance = (UI_GameOver)UIManager.Instance.GetUI("UI_GameOver", true);
        instance.SetEvent(new GameEvent(stateMachine.GoLobby), new GameEvent(ReStart));

        AndroidSDK.TheGameSession++;
        AndroidSDK.Instance.Rate(new AndroidSDKGameEvent<bool>(RateCallBack_Android), false);
        AndroidSDK.Instance.Call_DestroyBannerAd();
    }
    private void ReStart()
    {
        // A restart runs the loading state again so that the round is set up from the start.
        next = new State_GameInit();
        stateMachine.ChangeState(this);
    }
    private void RateCallBack_Android(bool flag) { }

    public override void ExitState()
    {
        TimeScale.Pause = false;
        UIManager.Instance.CloseUI("UI_GameOver");

    }
    public override void UpdateState(float deltaTime)
    {
    }
}
}
