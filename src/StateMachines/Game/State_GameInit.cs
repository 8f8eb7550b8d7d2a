/*
 * Loading step of a game round. It unpauses time, shows the loading screen, links the game UI's hp
 * display to the game manager, applies the car id and clears the manager. After half a second it
 * initialises the game and moves on to play.
 */
using StateMachines.Game;
using UnityEngine;

namespace StateMachines.Game
{
internal class State_GameInit : AState
{
    private IState next;
    private float time;
    public State_GameInit() { }
    public override IState NextState
    {
        get {
            return next;
        }
    }

    internal override void InitState()
    {
        TimeScale.Pause = false;

        UIManager.Instance.GetUI("UI_Loading", true);

        UI_Game instance = (UI_Game)UIManager.Instance.GetUI("UI_Game");

        instance.InitBtnScale();

        GameManagers.Current.SetHpEvent(new GameEvent<int>(instance.ShowHp), new GameEvent<int>(instance.UpdateHp));
        GameManagers.Current.SetValue(stateMachine.carId);
        GameManagers.Current.Clear();
        time = 0.5f;
    }
    private void GoNext()
    {
        next = new State_GamePlay();
        stateMachine.ChangeState(this);
    }

    public override void ExitState()
    {
        UIManager.Instance.CloseUI("UI_Loading");
    }

    public override void UpdateState(float deltaTime)
    {
        // The guard lets the countdown fire once. With 0.2 s frames the time goes 0.5, then 0.3,
        // then 0.1, then -0.1, so the move happens on the third update.
        if (time > 0)
        {
            time -= deltaTime;
            if (time <= 0)
            {
                GameManagers.Current.GameInit();
                GoNext();
            }
        }
    }
}
}
