/*
 * Car and map selection screens of the application machine. State_SelectCar opens its UI and gives
 * it a callback that takes the chosen car id. State_SelectMap keeps that id and offers two ways
 * on: into the game with a day-or-night flag, or back to car selection. Each move stores the next
 * state and asks the machine to switch, which runs ExitState to close the screen before the next
 * state starts.
 */
using StateMachines.Application;
using UnityEngine;

namespace StateMachines.Application
{
internal class State_SelectCar : AState
{
    private IState next;

    public State_SelectCar() { }
    public override IState NextState
    {
        get {
            return next;
        }
    }

    protected override void InitState()
    {
        UI_SelectCar instance = (UI_SelectCar)UIManager.Instance.GetUI("UI_SelectCar", true);
        instance.Init();
        instance.SetEvent(new GameEvent<int>(GoSelectMap));

        GameManagers.Current.UISceneManager.Init();
        GameManagers.Current.UISceneManager.IsTableEffect(true);
    }
    private void GoSelectMap(int carId)
    {
        // next must be set before ChangeState, because the machine reads NextState from this state
        // and does nothing while it is null.
        next = new State_SelectMap(carId);
        stateMachine.ChangeState(this);
    }

    public override void ExitState()
    {
        GameManagers.Current.UISceneManager.IsTableEffect(false);
        UIManager.Instance.CloseUI("UI_SelectCar");
    }
    public override void UpdateState(float deltaTime)
    {
    }
}

internal class State_SelectMap : AState
{
    private IState next;
    int carId;
    public State_SelectMap(int carId)
    {
        this.carId = carId;
    }
    public override IState NextState
    {
        get {
            return next;
        }
    }

    protected override void InitState()
    {
        UI_SelectMap instance = (UI_SelectMap)UIManager.Instance.GetUI("UI_SelectMap", true);
        instance.Init();
        instance.SetEvent(new GameEvent<bool>(GoNext), new GameEvent(GoSelectCar));
    }
    private void GoNext(bool dayOrNight)
    {
        next = new State_Game(carId, dayOrNight);
        stateMachine.ChangeState(this);
    }
    private void GoSelectCar()
    {
        next = new State_SelectCar();
        stateMachine.ChangeState(this);
    }

    public override void ExitState()
    {
        UIManager.Instance.CloseUI("UI_SelectMap");
    }
    public override void UpdateState(float deltaTime)
    {
    }
}
}
