/*
 * Owns the player car and the AI traffic for a run, and computes each car's upgraded stats. Pools
 * for each car prefab are built lazily from playerAsset and aiCarAsset. Init clears the previous
 * run, takes the player from the pool at carId and gives it its start velocity. RemoveAICar is
 * called each frame with the player's position; it culls cars left behind and spawns a new wave
 * ahead once none remain. Upgrade levels live in attributeLv, which InitAttribute must fill from
 * GameSave before any Get*ById call, and UpdateAttributeLv raises a level and writes the
 * dictionary back to GameSave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarManager : MonoBehaviour
{
    /// <summary>
    /// Base stats for each car, indexed by the same carId used for attributeLv and the player
    /// pools.
    /// </summary>
    public CarInfo[] carInfo;

    [Serializable]
    public class CarInfo {
        public float startSpeed;
        public float maxSpeed;
        public float Power;
        public float turnAngle;
    }

    public AttributeInfo[] attributeInfo;

    [Serializable]
    public class AttributeInfo {
        public int speedLv;
        public int speedLvMax;
        public float speedLvValue;
        public AttributeLv_Gold[] speedLvGold;
        public int powerLv;
        public int powerLvMax;
        public float powerLvValue;
        public AttributeLv_Gold[] powerLvGold;
        public int hpLv;
        public int hpLvMax;
        public int hpLvValue;
        public AttributeLv_Gold[] hpLvGold;
    }

    [Serializable]
    public class AttributeLv_Gold {
        public int gold;
    }
   
    //所有车辆的属性等级
    public Dictionary<int, Dictionary<AttributeType, int>> attributeLv = new Dictionary<int, Dictionary<AttributeType, int>>();

    /// <summary>
    /// InitAttribute fills this with Speed, Power and HP in that order; each further call appends
    /// the three again.
    /// </summary>
    public List<AttributeType> attributeTypeList = new List<AttributeType>();

    public Car[] playerAsset;
    private List<EntityManager> playerManager;
    /// <summary>
    /// Built on first access with one pool per playerAsset entry, so an index into this list is a
    /// carId.
    /// </summary>
    public List<EntityManager> PlayerManager
    {
        get
        {
            if (playerManager == null)
            {
                playerManager = new List<EntityManager>();
                for (int i = 0; i < playerAsset.Length; i++)
                {
                    playerManager.Add(new EntityManager(playerAsset[i]));
                }
            }
            return playerManager;
        }
    }
    public ModelCar[] aiCarAsset;
    private List<EntityManager> aiCarManager;
    /// <summary>
    /// Built lazily like PlayerManager; SetCreateLimit picks indices 0 to 6 from it, so it needs at
    /// least seven entries.
    /// </summary>
    public List<EntityManager> AICarManager
    {
        get
        {
            if (aiCarManager == null)
            {
                aiCarManager = new List<EntityManager>();
                for (int i = 0; i < aiCarAsset.Length; i++)
                {
                    aiCarManager.Add(new EntityManager(aiCarAsset[i]));
                }
            }
            return aiCarManager;
        }
    }

    private Car player;
    public Car Player { get { return player; } }

    private List<ModelCar> aiCar = new List<ModelCar>();
    public List<ModelCar> AICar { get { return aiCar; } }

    /// <summary>
    /// Spawn pose handed to Init; deg goes to Create as the rotation argument next to pos.
    /// </summary>
    public class Config
    {
        public Vector3 pos;
        public Vector3 deg;
        public Config(Vector3 pos, Vector3 deg)
        {
            this.pos = pos;
            this.deg = deg;
        }
    }

    /// <summary>
    /// 初始化玩家
    /// </summary>
    public void Init(Config playerConfig, int carId, GameEvent <bool> onCrash)
    {
        //卸载上局所有数据
        Clear();
        // Clear above has emptied every pool, so this is the only live player car; the cast holds
        // only if that pooled prefab is a Car.
        player = (Car)PlayerManager[carId].Create(transform, playerConfig.pos, playerConfig.deg);
        player.SetEvent(onCrash);
        player.controller = PlayerController.Current;
        this.player.carIndex = carId;
        this.player.UpdateCarInfo();

        GameManagers.Current.SoundManager.StopSound();
        // Dividing by 3.6 treats startSpeed as km/h and gives m/s along +z, e.g. 36 becomes 10.
        player.Rigidbody.velocity = Vector3.forward * player.startSpeed / 3.6f;
        player.InitTravelSound();
    }

    private void CreateAICar(Vector3 position)
    {
        // Only Low and High spawn traffic; any other difficulty leaves the road without AI cars.
        switch (GameSave.Instance.Difficulty)
        {
            case GameDifficulty.Low:
                // Random.Range with ints excludes the upper bound, so Low spawns 1 to 3 candidates
                // 35 to 85 units ahead, and High 1 to 4 candidates 15 to 60 units ahead.
                SetCreateLimit(position, 1,4, 35, 85);
                break;
            case GameDifficulty.High:
                SetCreateLimit(position, 1,5, 15, 60);
                break;
            default:
                break;
        }
        
    }

    private void SetCreateLimit(Vector3 position, int ranMin, int ranMax, float zMin, float zMax)
    {
        int num = UnityEngine.Random.Range(ranMin, ranMax);
        for (int i = 0; i < num; i++)
        {
            // Index 0 to 6 selects one of seven AI pools.
            int index = UnityEngine.Random.Range(0, 7);
            // x spans the road width; a candidate that overlaps an existing car is dropped, not
            // retried, so a wave can come out smaller than num.
            float x = UnityEngine.Random.Range(-2.8f, 2.8f);
            float z = UnityEngine.Random.Range(position.z + zMin, position.z + zMax);
            if (IsCreateAiCar(AICar, x, z))
            {
                ModelCar carClone = (ModelCar)AICarManager[index].Create(transform, new Vector3(x, 0, z), new Vector3(0, 0, 0));
                carClone.active = true;
                aiCar.Add(carClone);
            }
        }
    }

    private bool IsCreateAiCar(List<ModelCar> AiCar, float x, float z)
    {
        // Rejects a spot within 3 units along z and 1.5 along x of any current AI car, e.g. a car
        // at (0, 0, 50) blocks x 1.0, z 52 but not x 1.6.
        foreach (var item in AICar)
        {
            if (z < item.transform.position.z + 3)
            {
                if (z > item.transform.position.z - 3)
                {
                    if (x < item.transform.position.x + 1.5f)
                    {
                        if (x > item.transform.position.x - 1.5f)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    public void RemoveAICar(Vector3 position)
    {
        // A new wave spawns only once every car of the previous one has been culled.
        if (aiCar.Count == 0)
        {
            aiCar.Clear();
            CreateAICar(position);
        }
        else
        {
            // Iterates a copy because items are removed from aiCar inside the loop.
            foreach (var item in new List<ModelCar>(aiCar))
            {
                // Cars more than 10 units behind the player, or fallen below y -20, are handed
                // back through DestroyEntity.
                if (item.transform.position.z < position.z - 10)
                {
                    item.DestroyEntity();
                    aiCar.Remove(item);
                }
                else if (item.transform.position.y < -20)
                {
                    item.DestroyEntity();
                    aiCar.Remove(item);
                }
            }
        }
    }

    /// <summary>
    /// Drops the player and AI references before emptying all pools, so Player reads null until the
    /// next Init.
    /// </summary>
    public void Clear() {
        player = null;
        aiCar.Clear();
        //清除上局所有车辆
        foreach (var m in this.PlayerManager)
        {
            m.DestroyAll();
        }

        foreach (var m in this.AICarManager)
        {
            m.DestroyAll();
        }
    }

    /// <summary>
    /// Upgraded top speed, e.g. maxSpeed 120 with Speed level 3 and speedLvValue 5 gives 135.
    /// Throws if InitAttribute has not added an entry for carId.
    /// </summary>
    public float GetMaxSpeedById(int carId)
    {           
        return GetAttribute(carInfo[carId].maxSpeed, attributeLv[carId][AttributeType.Speed], attributeInfo[carId].speedLvValue);
    }
    public float GetPowerById(int carId)
    {
        return GetAttribute(carInfo[carId].Power, attributeLv[carId][AttributeType.Power], attributeInfo[carId].powerLvValue);
    }
    public int GetHPById(int carId)
    {
        // The base here is hpLv from attributeInfo rather than a CarInfo value; the sum is
        // truncated to int.
        return (int)GetAttribute(attributeInfo[carId].hpLv, attributeLv[carId][AttributeType.HP], attributeInfo[carId].hpLvValue);
    }

    private float GetAttribute(float attribute, int lv, float lvValue)
    {
        return attribute + (lv * lvValue);
    }


    /// <summary>
    /// Uses Dictionary.Add, so a second call throws on the car keys already present; ids 0 to 6
    /// each map to one GameSave property.
    /// </summary>
    public void InitAttribute()
    {
        attributeTypeList.Add(AttributeType.Speed);
        attributeTypeList.Add(AttributeType.Power);
        attributeTypeList.Add(AttributeType.HP);
        attributeLv.Add(0, GameSave.Instance.TaxiAttributeLv);
        attributeLv.Add(1, GameSave.Instance.SUVAttributeLv);
        attributeLv.Add(2, GameSave.Instance.FireTruckAttributeLv);
        attributeLv.Add(3, GameSave.Instance.PoliceAttributeLv);
        attributeLv.Add(4, GameSave.Instance.SnowTruckAttributeLv);
        attributeLv.Add(5, GameSave.Instance.MonsterAttributeLv);
        attributeLv.Add(6, GameSave.Instance.AmbulanceAttributeLv);
    }


    /// <summary>
    /// Increments in place, so the dictionary held in attributeLv changes too, then writes it back.
    /// Throws if the type key is missing.
    /// </summary>
    public void UpdateAttributeLv(Dictionary<AttributeType, int> dictionary, AttributeType type, int carId)
    {
        dictionary[type] += 1;
        SaveAttributeLv(dictionary, carId);
    }

    /// <summary>
    /// Assigns through the GameSave setters with the same id mapping as InitAttribute; ids outside
    /// 0 to 6 are not saved.
    /// </summary>
    private void SaveAttributeLv(Dictionary<AttributeType, int> dic, int carId) {
        switch (carId)
        {
            case 0:
                GameSave.Instance.TaxiAttributeLv = dic;
                break;
            case 1:
                GameSave.Instance.SUVAttributeLv = dic;
                break;
            case 2:
                GameSave.Instance.FireTruckAttributeLv = dic;
                break;
            case 3:
                GameSave.Instance.PoliceAttributeLv = dic;
                break;
            case 4:
                GameSave.Instance.SnowTruckAttributeLv = dic;
                break;
            case 5:
                GameSave.Instance.MonsterAttributeLv = dic;
                break;
            case 6:
                GameSave.Instance.AmbulanceAttributeLv = dic;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stops all motion, levels the car and ends skidding, then drops it from 3 units up on the
    /// centre line while keeping its z progress.
    /// </summary>
    public void RecoveryCar() {
        player.Rigidbody.velocity = Vector3.zero;
        player.Rigidbody.angularVelocity = Vector3.zero;
        player.transform.localEulerAngles = Vector3.zero;
        player.InitSkidding();
        player.transform.position = new Vector3(0, 3f, player.transform.position.z);
    }

   
}
