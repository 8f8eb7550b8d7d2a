/*
 * Active play state. Entry opens the game UI and wires its buttons and the game manager's gold,
 * oil-refill, oil-gauge and game-over events to this state and the UI. It also applies the
 * lighting choice and fills the oil and round timers. Each update shows the distance along z.
 * While the game is not over, it counts the round timer down. At zero it closes the UI and stops
 * sound and the game. A further 1.5 s later it marks the game over and moves to State_GameOver.
 */
using StateMachines.Game;
using UnityEngine;

namespace StateMachines.Game
{
internal class State_GamePlay : AState
{
    private IState next;

    UI_Game ui;

    public State_GamePlay() { }
    public override IState NextState
    {
        get {
            return next;
        }
    }

    internal override void InitState()
    {
        ui = (UI_Game)UIManager.Instance.GetUI("UI_Game", true);
        ui.Init();
        ui.InitBtnScale();
        ui.SetEvent(new GameEvent(GameOver), new GameEvent(ReStart), new GameEvent(stateMachine.GoLobby));

        GameManagers.Current.SetGameOverCallBack(GameOver);
        GameManagers.Current.SetEvent(new GameEvent<int>(ui.UpdateGold), new GameEvent(AddOilTime), new GameEvent<string, Vector3>(ui.AddGold), new GameEvent<float>(ui.UpdateOil));
        GameManagers.Current.SetLight(stateMachine.dayOrNight);
        GameManagers.Current.PropManager.energyTime = GameDefine.OilTime;
        stateMachine.gameTime = GameDefine.GameTime;

        AndroidSDK.Instance.Call_ShowBannerAd();
    }
    private void ReStart()
    {
        next = new State_GameInit();
        stateMachine.ChangeState(this);
    }
    private void GameOver()
    {
        next = new State_GameOver();
        stateMachine.ChangeState(this);
    }
    void AddOilTime()
    {
        // Each refill adds 7, capped at GameDefine.OilTime. For example, with a cap of 20 and 15
        // left, the result is 20, not 22.
        GameManagers.Current.PropManager.energyTime += 7;
        if (GameManagers.Current.PropManager.energyTime > GameDefine.OilTime)
            GameManagers.Current.PropManager.energyTime = GameDefine.OilTime;
    }

    public override void ExitState()
    {
        UIManager.Instance.CloseUI("UI_Game");
        GameManagers.Current.SoundManager.StopSound();
    }

    public override void UpdateState(float deltaTime)
    {
        ui.UpdateDistance(GameManagers.Current.CurrentPlayer.transform.position.z);

        if (!GameManagers.Current.IsOver)
        {
            if (stateMachine.gameTime > 0)
            {
                stateMachine.gameTime -= Time.deltaTime;
                ui.UpdateBackTime(stateMachine.gameTime);
                if (stateMachine.gameTime <= 0)
                {
                    stateMachine.gameOverTime = 1.5f;
                    UIManager.Instance.CloseUI("UI_Game");
                    GameManagers.Current.SoundManager.StopSound();
                    GameManagers.Current.StartStop();

                }
            }
            // This grace timer is set only when the round timer runs out, and State_GameOver
            // resets it to 0.
            if (stateMachine.gameOverTime > 0)
            {
                stateMachine.gameOverTime -= Time.deltaTime;
                if (stateMachine.gameOverTime <= 0)
                {
                    GameManagers.Current.IsOver = true;
                    GameOver();
                }
            }
        }

        AndroidSDK.Instance.Update_BannerIsShow();
    }
}
}
