/*
 * Runs one round of play and exposes the scene, car, prop, UI and sound managers through a static
 * Current that OnEnable sets. GameInit resets round state, rebuilds the map and player, clears
 * props and plays the camera tween. The tween's finish callback unfreezes the player and sets
 * isStart. From then on LateUpdate keeps the map, ground collider and camera on the player, culls
 * and respawns props and traffic, and awards time gold. A crash reported through OnCarCrash makes
 * each FixedUpdate hold the car stopped and starts a two second countdown that fires the game-over
 * callback once.
 */
using UnityEngine;

public class GameManagers : MonoBehaviour, IGame {


    private static GameManagers current;

    /// <summary>
    /// GameManagers需要挂在一个GameObject
    /// </summary>
    public static GameManagers Current { get { return current; }}
    /// <summary>
    /// The most recently enabled instance wins; Current stays null until one is enabled.
    /// </summary>
    private void OnEnable()
    {
        current = this;
    }

    /// <summary>
    /// GameOver之后延时调用的回调
    /// </summary>
    private System.Action gameOver;


    //事件
    private GameEvent<int> onUpdateGold;
    private GameEvent addGameTime;
    private GameEvent<string,Vector3> addGold;
    private GameEvent<float> onEnergyTime;
    private GameEvent<int> onShowHp;
    private GameEvent<int> onUpdateHp;


    /// <summary>
    /// Seconds left before gameOver fires; OnCarCrash sets it to 2 and FixedUpdate counts it down.
    /// </summary>
    public float gameOverTime;
    public new Camera camera;
    public GameObject light;//手机后台会隐藏场景内容，所以手机后台时隐藏灯光

    /// <summary>
    /// 控制地图渲染
    /// </summary>
    [SerializeField]
    private SceneManager sceneManager;

    [SerializeField]
    private CarManager carManager;
    /// <summary>
    /// 车辆管理
    /// </summary>
    public CarManager CarManager { get { return carManager; } }

    [SerializeField]
    private PropManager propManager;

    /// <summary>
    /// 道具管理
    /// </summary>
    public PropManager PropManager { get { return propManager; } }


    [SerializeField]
    private UISceneManager uiSceneManager;

    /// <summary>
    /// 界面管理
    /// </summary>
    public UISceneManager UISceneManager { get { return uiSceneManager; } }


    [SerializeField]
    private SoundManager soundManager;

    /// <summary>
    /// 音效管理
    /// </summary>
    public SoundManager SoundManager { get { return soundManager; } }

    /// <summary>
    /// 玩家的汽车
    /// </summary>
    public Car CurrentPlayer { get { return carManager.Player; } }


    /// <summary>
    /// 本次关卡金币
    /// </summary>
    public int GameGold { get { return gameGold; } set { gameGold = value; } }
    private int gameGold;

    /// <summary>
    /// 本游戏中使用的汽车
    /// </summary>
    [HideInInspector]
    public int carId;

    /// <summary>
    /// 车辆是否可以动
    /// </summary>
    private bool isStart;

    /// <summary>
    /// 车辆是否关机
    /// </summary>
    private bool isStop;

    private bool isWin;

    public bool IsOver;

    /// <summary>
    /// 游戏中是否获得金币
    /// </summary>
    private bool isAddGoldByTime;
    public bool IsAddGoldByTime { get { return isAddGoldByTime; } }

    /// <summary>
    /// Seconds since the last time gold; AddGoldByTime grants one gold each time it passes 1.
    /// </summary>
    private float goldTime;

    public bool IsWin()
    {
        return isWin;
    }

    /// <summary>
    /// 设置灯光
    /// </summary>
    /// <param name="flag"></param>
    public void SetLight(bool flag)
    {
        light.SetActive(flag);
    }

    public void StartStop()
    {
        isStop = true;
    }

    /// <summary>
    /// flag is the crash event's argument and becomes isWin; time gold stops and the car is held
    /// stopped from here on.
    /// </summary>
    private void OnCarCrash(bool flag)
    {
        gameOverTime = 2f;
        UIManager.Instance.CloseUI("UI_Game");
        SoundManager.StopSound();
        StartStop();
        isAddGoldByTime = false;
        if (flag)
        {
            isWin = true;
        }
        else
        {
            isWin = false;
        }
    }

    /// <summary>
    /// 设置车辆
    /// </summary>
    public void SetValue(int carId)
    {
        this.carId = carId;
    }

    /// <summary>
    /// 设置UI事件、
    /// </summary>
    public void SetHpEvent(GameEvent<int> showHp, GameEvent<int> updateHp)
    {
        this.onShowHp = showHp;
        this.onUpdateHp = updateHp;
    }

    /// <summary>
    /// 设置UI事件、
    /// </summary>
    public void SetEvent(GameEvent<int> updategold, GameEvent gameTime, GameEvent<string, Vector3> addGold, GameEvent<float> energyTime)
    {
        this.onUpdateGold = updategold;
        this.addGameTime = gameTime;
        this.addGold = addGold;
        this.onEnergyTime = energyTime;
    }

    /// <summary>
    /// 调用更新金币数量
    /// </summary>
    /// <param name="gold"></param>
    public void GoUpdateGold(int gold)
    {
        // Each trigger checks for null because the UI may not have registered its events through
        // SetEvent or SetHpEvent yet.
        if (onUpdateGold != null)
        {
            onUpdateGold(gold);
        }
    }

    /// <summary>
    /// 调用增加游戏时间
    /// </summary>
    public void AddGameTime()
    {
        if (addGameTime != null)
        {
            addGameTime();
        }
    }


    /// <summary>
    /// 调用显示获得金币
    /// </summary>
    /// <param name="gold"></param>
    public void AddGold(string gold, Vector3 position)
    {
        if (addGold != null)
        {
            addGold(gold, position);
        }
    }


    /// <summary>
    /// 调用能量时间UI
    /// </summary>
    /// <param name="f"></param>
    public void UpdateEnergyTime(float f)
    {
        if (onEnergyTime != null)
        {
            onEnergyTime(f);
        }
    } 

    /// <summary>
    /// 调用显示血量
    /// </summary>
    /// <param name="hp"></param>
    public void ShowHP(int hp)
    {
        if (onShowHp != null)
        {
            onShowHp(hp);
        }
    }

    /// <summary>
    /// 调用更新血量
    /// </summary>
    /// <param name="hp"></param>
    public void UpdateHP(int hp)
    {
        if (onUpdateHp != null)
        {
            onUpdateHp(hp);
        }
    }


    public void Clear()
    {
        carManager.Clear();
        propManager.Clear();
    }

    /// <summary>
    /// 游戏初始化
    /// 清除上局数据
    /// 加载当前车辆
    /// 显示开局表现
    /// </summary>
    public void GameInit()
    {
        IsOver = false;
        isWin = false;
        this.GameGold = 0;
        goldTime = 0;
        GoUpdateGold(GameGold);
        isStop = false;
        isStart = false;
        isAddGoldByTime = false;
        sceneManager.NewScene();
        // The player spawns at height 0.3 with no rotation, and OnCarCrash is bound as its crash
        // event.
        carManager.Init(new CarManager.Config(new Vector3(0, 0.3f, 0), new Vector3(0, 0, 0)),carId,new GameEvent<bool>(OnCarCrash));
        propManager.Clear();
        // The player stays kinematic and LateUpdate does nothing until this tween finishes.
        CameraTween();
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void GameReborn()
    {

    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void GameRestart()
    {

    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void GameStart()
    {

    }

    public void SetGameOverCallBack(System.Action callBack) {
        gameOver = callBack;
    }


    private void FixedUpdate()
    {
        if (isStop && CurrentPlayer != null)
        {
            // Stop is applied every physics step while isStop is set, so the car stays halted
            // after a crash.
            CurrentPlayer.Stop(CurrentPlayer);
        }

        if (gameOverTime > 0 && gameOver != null)
        {
            gameOverTime -= Time.deltaTime;
            if (gameOverTime <= 0)
            {
                // The callback is cleared before it is invoked, so it runs once and can register a
                // new one without that one being wiped.
                var cb = gameOver;
                gameOver = null;
                cb();
            }
        }
    }

    private void LateUpdate()
    {
        if (isStart && CurrentPlayer != null)
        {
            sceneManager.UpdateScene(CurrentPlayer.transform.position);
            // The ground collider slides along z with the player.
            sceneManager.ColliderGround.position = new Vector3(0, 0, CurrentPlayer.transform.position.z);
            // The camera sits at a fixed height of 8 and 5 units behind the player, ignoring the
            // player's x.
            camera.transform.position = new Vector3(0, 8, CurrentPlayer.transform.position.z - 5);

            RemoveProp(CurrentPlayer.transform.position);
            this.CarManager.RemoveAICar(CurrentPlayer.transform.position);
            AddGoldByTime();
        }
    }

    /// <summary>
    /// 移除奔跑前方的道具
    /// </summary>
    /// <param name="position"></param>
    private void RemoveProp(Vector3 position)
    {
        propManager.RemoveCoins(position);
        propManager.RemoveEnergy(position);
        propManager.RemoveOil(position);
    }

    
    private void CameraTween()
    {
        camera.GetComponent<TweenPosition>().ResetToBeginning();
        camera.GetComponent<TweenPosition>().PlayForward();
        // Runs once the tween ends: releases the Rigidbody to physics and enables scene updates
        // and time gold.
        camera.GetComponent<TweenPosition>().SetOnFinished(() =>
        {
            CurrentPlayer.GetComponent<Rigidbody>().isKinematic = false;
            isStart = true;
            isAddGoldByTime = true;
        });
    }

    private void AddGoldByTime()
    {
        // goldTime keeps growing while time gold is off, so the first frame after it turns back on
        // can award gold at once. With it on, goldTime passes 1 after a little over one second of
        // frames and grants one gold.
        if(isAddGoldByTime && goldTime > 1f)
        {
            goldTime = 0;
            GameGold++;
            GoUpdateGold(GameGold);
        }
        else
        {
            goldTime += Time.deltaTime;
        }
    }
}
