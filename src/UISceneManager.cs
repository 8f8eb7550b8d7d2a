/*
 * Drives a car display turntable. It lazily builds one EntityManager per entry in playerAsset.
 * CreateCar destroys every spawned car and creates the chosen one at the current table angle.
 * While the table effect is on, each frame turns the table and car by 0.1 degrees and steps the
 * table's emission color. Init resets the color and angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISceneManager : MonoBehaviour
{
    [SerializeField]
    private GameObject table;
    public ModelCar[] playerAsset;
    List<EntityManager> carManager;
    ModelCar currentCar;

    MeshRenderer tableShader;
    bool isTable = false;
    bool isCarMove = false;
    float y;
    readonly float[] color = new float[3];
    bool colorOrder = true;
    public List<EntityManager> CarManager
    {
        get
        {
            // Built on first access, with indexes matching playerAsset. carId in CreateCar must
            // therefore be in the range 0 to playerAsset.Length-1.
            if (carManager == null)
            {
                carManager = new List<EntityManager>();
                for (int i = 0; i < playerAsset.Length; i++)
                {
                    carManager.Add(new EntityManager(playerAsset[i]));
                }
            }
            return carManager;
        }
    }
    public ModelCar CurrentCar
    {
        get
        {
            return currentCar;
        }
    }
    private void Awake()
    {
        tableShader = transform.Find("Object001/Object001_0").GetComponent<MeshRenderer>();
    }
    public void Init()
    {
        ResetColor();
        // This is the starting yaw shared by the table and newly created cars.
        y = -135;
    }
    //找到当前的车型
    public void CreateCar(int carId)
    {
        Clear();
        currentCar = (ModelCar)CarManager[carId].Create(transform, new Vector3(-400, 0.5f, 0), new Vector3(0, y, 0));
    }
    void Clear()
    {
        currentCar = null;
        foreach (var i in CarManager)
        {
            i.DestroyAll();
        }
    }
    public void IsTableEffect(bool flag)
    {
        isTable = flag;
    }
    public void IsCarEffect(bool flag)
    {
        isCarMove = flag;
    }
    void TableEffect()
    {
        if (isTable)
        {
            y -= 0.1f;
            table.transform.localRotation = Quaternion.Euler(new Vector3(0, y, 0));
            UpdateColor();
            if (currentCar != null) currentCar.transform.localRotation = Quaternion.Euler(new Vector3(0, y, 0));
        }
    }
    /// <summary>
    /// The loop calls GetColorValue three times per frame. Going up, red, then blue, then green
    /// rise by 0.5 to 255, then the direction flips and they fall back to 0 in the same order. For
    /// example, red alone needs 510 steps, which is 170 frames. The 0.5 steps are exact, so the
    /// equality checks against the limit hit. The division by 255 maps the values into Color's 0–1
    /// range.
    /// </summary>
    void UpdateColor()
    {
        for (int i = 0; i < color.Length; i++)
        {
            if (colorOrder)
            {
                GetColorValue(255, 0.5f, false);
            }
            else
            {
                GetColorValue(0, -0.5f, true);
            }
        }
        tableShader.materials[0].SetColor("_EmissionColor", new Color(color[0] / 255, color[1] / 255, color[2] / 255));       
    }
    void GetColorValue(float limit,float value,bool flag)
    {
        if (color[0] != limit)
        {
            color[0] += value;
        }
        else if (color[2] != limit)
        {
            color[2] += value;
        }
        else if (color[1] != limit)
        {
            color[1] += value;
        }
        else
        {
            colorOrder = flag;
        }
    }
    void ResetColor()
    {
        for (int i = 0; i < color.Length; i++)
        {
            color[i] = 0;
        }
    }
    private void Update()
    {
        TableEffect();
    }
}
