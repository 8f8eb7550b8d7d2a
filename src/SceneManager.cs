/*
 * Streams road pieces along z around the player from pooled Ground prefabs. inUsePart holds a
 * window of parts from one index below the current part up to mapSizeZ above it, each placed at
 * its index times partZ. UpdateScene maps the player's z to a part index. SetMapFromPart then
 * removes parts outside the new window and creates only those that entered it. NewScene empties
 * the window and rebuilds it around part 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     地图渲染，渲染设定好的地图部分
///     只渲染视野内的部分，脱离视野的丢弃
/// </summary>
internal class SceneManager : MonoBehaviour {
    /// <summary>
    ///     可用的地图
    /// </summary>
    public Ground[] assets;

    /// <summary>
    /// With 2, the window holds three parts: zPoint - 1, zPoint and zPoint + 1.
    /// </summary>
    private int mapSizeZ = 2; //地图可见的Z轴范围
    private int nowPartZ = -1; //当前的Z轴点，用来比对刷新地图部件

    private Dictionary<int, EntityManager> assetManagers = new Dictionary<int, EntityManager>(); //地图预设件的管理池

    public float partZ;
    public Transform ColliderGround;

    private Dictionary<int, Ground> inUsePart = new Dictionary<int, Ground>(); //当前使用的地图部分

    /// <summary>
    /// One pool per asset, keyed by its index in assets.
    /// </summary>
    private void Awake() {
        for (var i = 0; i < assets.Length; i++)
            if (!assetManagers.ContainsKey(i))
                assetManagers.Add(i, new EntityManager(assets[i]));
    }


    /// <summary>
    /// 重置地图
    /// </summary>
    public void NewScene()
    {
        nowPartZ = -1;
        foreach (var key in new List<int>(this.inUsePart.Keys))
        {
            this.Remove(key);
        }
        SetMapFromPart(0);
    }
    
    //设置地图
    private void SetMapFromPart(int zPoint) {
        // An empty window is filled in full and nowPartZ is set, so the block below is skipped on
        // that call.
        if (inUsePart.Count == 0) {
            for (var i = zPoint - 1; i < zPoint + mapSizeZ; i++) GetPart(i).transform.position = GetPartPosition(i);
            nowPartZ = zPoint;
        }

        if (zPoint != nowPartZ) {
            //清除远离的部件
            foreach (var key in new List<int>(inUsePart.Keys)) {
                // Example: moving from part 0 to part 1 removes part -1 and then creates only part
                // 2, since 0 and 1 were already in the old window.
                if (zPoint - 1 > key || key >= zPoint + mapSizeZ) Remove(key);
            }

            for (var i = zPoint - 1; i < zPoint + mapSizeZ; i++)
                if (nowPartZ < 0 || i < nowPartZ - 1 || i >= nowPartZ + mapSizeZ)
                    GetPart(i).transform.position = GetPartPosition(i);


            nowPartZ = zPoint;
        }
    }

    /// <summary>
    ///     创建一个地图部件
    /// </summary>
    /// <param name="z">部件z轴点</param>
    private void CreatePart(int z) {
        if (!inUsePart.ContainsKey(z)) {
            AEntity part = null;
            // Part 0 always uses assets[0] and every lower index uses assets[1]. From 2 on, the
            // asset cycles as z modulo assets.Length, e.g. with 5 assets part 7 uses assets[2].
            if (z < 2) {
                if (z == 0) part = assetManagers[0].Create(transform, GetPartPosition(z), Vector3.zero);
                else part = assetManagers[1].Create(transform, GetPartPosition(z), Vector3.zero);
            }
            else if (z >= 0) {
                part = assetManagers[z % assets.Length].Create(transform, GetPartPosition(z), Vector3.zero);
            }
            else {
                part = assetManagers[Random.Range(2, assets.Length)].Create(transform, GetPartPosition(z), Vector3.zero);
            }

            inUsePart.Add(z, (Ground) part);
        }
    }

    /// <summary>
    ///     获取一个地图组部件
    /// </summary>
    /// <param name="z">部件的z轴点</param>
    private Ground GetPart(int z) {
        if (!HavePart(z)) CreatePart(z);

        ShowEnd(inUsePart[z]);

        return inUsePart[z];
    }

    /// <summary>
    ///     是否有这个组件
    /// </summary>
    private bool HavePart(int z) {
        if (!inUsePart.ContainsKey(z)) return false;
        return true;
    }

    /// <summary>
    ///     获取部件坐标
    /// </summary>
    /// <param name="z">部件的z轴点</param>
    private Vector3 GetPartPosition(int z) {
        return Vector3.forward * z * partZ;
    }

    //移除一个地图部件
    private void Remove(int z) {
        if (inUsePart.ContainsKey(z)) {
            inUsePart[z].DestroyEntity();
            inUsePart.Remove(z);
        }
    }

    /// <summary>
    /// 通过点，更新场景
    /// </summary>
    /// <param name="viewWorldPosition"></param>
    public void UpdateScene(Vector3 viewWorldPosition) {
        SetMapFromPart(GetPosInTile(viewWorldPosition.z, partZ));
    }


    /// <summary>
    ///     通过场景坐标获取坐标对应该处于哪个块
    /// </summary>
    /// <param name="point">坐标</param>
    /// <param name="cellSize">Z轴大小</param>
    private int GetPosInTile(float point, float cellSize) {
        // Rounds to the nearest part, e.g. with partZ 60 a z of 95 gives 1.58 and so part 2.
        return Mathf.RoundToInt(point / cellSize);
    }

    /// <summary>
    /// 通过地图z轴距离，判读是否厡终点地图
    /// </summary>
    /// <param name="ground"></param>
    private void ShowEnd(Ground ground)
    {
        // An exact float comparison, so the end only shows on a part placed at z 1080.
        ground.ShowEnd(ground.transform.position.z == 1080);
    }
}
