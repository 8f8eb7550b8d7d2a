/*
 * Keeps the oil slick, energy pickup and coin props ahead of the player and removes them once
 * passed. Each Remove* method runs every frame with the player's position. When its prop is absent
 * it tries to spawn one; otherwise it culls the prop once it is more than 10 units behind. At most
 * one oil and one energy exist at a time while coins come in waves, and PropList holds every live
 * prop of all three kinds so IsCreateProp can keep new ones apart. Update counts down energyTime
 * while IsEnergy is set and reports it to GameManagers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 道具管理
/// </summary>
public class PropManager : MonoBehaviour {


    public Oil oilAsset;
    private EntityManager oilManager;
    public EntityManager OilManager
    {
        get
        {
            if (oilManager == null)
            {
                oilManager = new EntityManager(oilAsset);
            }
            return oilManager;
        }
    }
    /// <summary>
    /// Shared overlap list for all prop kinds; a prop must be removed here whenever it is
    /// destroyed.
    /// </summary>
    private List<AEntity> PropList = new List<AEntity>();
    private Oil oil;
    public Energy energyAsset;

    private EntityManager energyManager;
    public EntityManager EnergyManager
    {
        get
        {
            if (energyManager == null)
            {
                energyManager = new EntityManager(energyAsset);
            }
            return energyManager;
        }
    }

    public float energyTime;
    private bool isEnergy;
    public bool IsEnergy { get { return isEnergy; } set { isEnergy = value; } }    
    private Energy energy;
    /// <summary>
    /// 金币
    /// </summary>
    public Coins[] coinsAsset;
    private List<EntityManager> coinsManager;
    /// <summary>
    /// One pool per coinsAsset entry; CreateCoins picks indices 0 to 3, so at least four entries
    /// are needed.
    /// </summary>
    public List<EntityManager> CoinsManager
    {
        get
        {
            if (coinsManager == null)
            {
                coinsManager = new List<EntityManager>();
                for (int i = 0; i < coinsAsset.Length; i++)
                {
                    coinsManager.Add(new EntityManager(coinsAsset[i]));
                }
            }
            return coinsManager;
        }
    }
    private List<Coins> coinsList = new List<Coins>();

    /// <summary>
    /// 多生成新的场景，移除之前的场景
    /// </summary>
    /// <param name="position"></param>
    public void RemoveOil(Vector3 position)
    {
        if (oil == null)
        {
            CreateOil(position);
        }
        else
        {
            if (oil.transform.position.z < position.z - 10)
            {
                PropList.Remove(oil);
                oil.DestroyEntity();
                oil = null;
            }
        }
    }

    private void CreateOil(Vector3 position)
    {
        // x runs from -2.8 up to 3. A value between -0.7 and 0.95 spawns nothing this frame and
        // leaves oil null, so the next call tries again.
        float x = UnityEngine.Random.Range(-2.8f, 3f);
        if (x <=  -0.7f || x >= 0.95f)
        {
            // Placed 100 to 250 units ahead of the player.
            float z = UnityEngine.Random.Range(position.z + 100, position.z + 250);
            if (IsCreateProp(PropList, x, z))
            {
                oil = (Oil)OilManager.Create(transform,new Vector3(x, 0, z), new Vector3(0, 0, 0));
                PropList.Add(oil);
            }
            else
            {
                // On overlap it retries at once by recursion with a fresh x and z.
                CreateOil(position);
            }
        }
    }

    /// <summary>
    /// 多生成新的场景，移除之前的场景
    /// </summary>
    /// <param name="position"></param>
    public void RemoveEnergy(Vector3 position)
    {
        if (energy == null)
        {
            CreateEnergy(position);
        }
        else
        {
            if (energy.transform.position.z < position.z - 10)
            {
                PropList.Remove(energy);
                energy.DestroyEntity();
                energy = null;
            }
        }
    }

    private void CreateEnergy(Vector3 position)
    {
        // Energy stays out of the band between -0.85 and 0.85, spawns 60 to 150 units ahead at
        // height 1, and retries on overlap the same way as oil.
        float x = UnityEngine.Random.Range(-2.75f, 2.75f);
        if (x <= -0.85f || x >= 0.85f)
        {
            float z = UnityEngine.Random.Range(position.z + 60, position.z + 150);
            if (IsCreateProp(PropList, x, z))
            {
                energy = (Energy)EnergyManager.Create(transform,new Vector3(x, 1,z), new Vector3(0, 0, 0));
                PropList.Add(energy);
            }
            else
            {
                CreateEnergy(position);
            }
        }      
    }

    /// <summary>
    /// 多生成新的场景，移除之前的场景
    /// </summary>
    /// <param name="position"></param>
    public void RemoveCoins(Vector3 position)
    {
        // A new coin wave is created only after every coin of the last one is gone.
        if (coinsList.Count == 0)
        {
            coinsList.Clear();
            CreateCoins(position);
        }
        else
        {
            // Iterates a copy because coins are removed inside the loop; coins more than 10 units
            // behind leave both lists.
            foreach (var item in new List<Coins>(coinsList))
            {
                if (item.transform.position.z < position.z - 10)
                {
                    PropList.Remove(item);
                    item.DestroyEntity();
                    coinsList.Remove(item);
                }
            }
        }
    }

    private void CreateCoins(Vector3 position)
    {
        // The range excludes 6, so 1 to 5 candidates each pick one of four coin pools; a candidate
        // in the band between -0.75 and 0.75, or one overlapping another prop, is dropped without
        // retry.
        int num = UnityEngine.Random.Range(1, 6);
        for (int i = 0; i < num; i++)
        {
            int index = UnityEngine.Random.Range(0, 4);
            float x = UnityEngine.Random.Range(-3f, 3);
            if (x <= - 0.75f || x >= 0.75f)
            {
                // Placed 35 to 80 units ahead of the player.
                float z = UnityEngine.Random.Range(position.z + 35, position.z + 80);
                if (IsCreateProp(PropList, x, z))
                {
                    Coins coin = (Coins)CoinsManager[index].Create(transform, new Vector3(x, 1, z), new Vector3(0, 0, 0));
                    coinsList.Add(coin);
                    PropList.Add(coin);
                }
            }
        }
    }

    private bool IsCreateProp(List<AEntity> list, float x, float z)
    {
        // Rejects a spot within 2 units along z and 1 along x of any prop, e.g. a coin at x 1.5, z
        // 40 blocks x 2.2, z 41.5.
        foreach (var item in list)
        {
            if(z < item.transform.position.z + 2)
            {
                if(z > item.transform.position.z - 2)
                {
                    if (x < item.transform.position.x + 1)
                    {
                        if (x > item.transform.position.x - 1)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Clears all references and lists before emptying every pool, so the next Remove* calls spawn
    /// fresh props.
    /// </summary>
    public void Clear()
    {
        //清除上局所有道具
        PropList.Clear();
        oil = null;
        energy = null;
        coinsList.Clear();
        OilManager.DestroyAll();
        EnergyManager.DestroyAll();
        foreach (var m in this.CoinsManager)
        {
            m.DestroyAll();
        }
    }

    private void Update()
    {
        // The last step can leave energyTime below zero; the countdown halts once it is no longer
        // positive.
        if (isEnergy && energyTime > 0)
        {
            energyTime -= Time.deltaTime;
            GameManagers.Current.UpdateEnergyTime(energyTime);
        }       
    }

}
