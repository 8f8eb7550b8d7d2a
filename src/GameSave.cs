/*
 * Keeps the player's progress and settings in PlayerPrefs behind a single instance created on
 * first use. Every getter reads the stored value again and falls back to a default when the key is
 * missing, and most setters write and save at once, so the backing fields only hold the last value
 * seen. Unlocks are stored as a comma-separated list of booleans. Each vehicle's upgrade levels
 * are stored as "Name:level" pairs joined by commas, and the names must match
 * CarManager.attributeTypeList. That list also supplies the all-zero defaults, so
 * GameManagers.Current must be ready before those properties are read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSave
{
    /// <summary>
    /// Created on the first access to Instance; the private constructor stops other code from
    /// making a second copy.
    /// </summary>
    private static GameSave instance;

    private GameSave()
    {
    }

    public static GameSave Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSave();
            }
            return instance;
        }
    }

    private int gold;
    private GameDifficulty difficulty;
    private int selectCarId;
    private bool keypadOrTilt = true;
    private bool isMusic = true;

    public int Gold
    {
        get
        {
            // The field is passed as the fallback, so the getter returns 0 until gold has been
            // saved.
            gold = PlayerPrefs.GetInt("Gold", gold);
            return gold;
        }
        set
        {
            gold = value;
            PlayerPrefs.SetInt("Gold", gold);
            PlayerPrefs.Save();
        }
    }

    public bool KeypadOrTilt
    {
        get
        {
            // Stored as the text from bool.ToString ("True" or "False") and read back with
            // bool.Parse, so any other stored text makes the getter throw. With no saved key the
            // value is true.
            keypadOrTilt = bool.Parse(PlayerPrefs.GetString("KeypadOrTile", keypadOrTilt.ToString()));
            return keypadOrTilt;
        }
        set
        {
            keypadOrTilt = value;
            PlayerPrefs.SetString("KeypadOrTile", keypadOrTilt.ToString());
            PlayerPrefs.Save();
        }
    }

    public bool IsMusic
    {
        get
        {
            // Uses the same text format and the same default of true as KeypadOrTilt.
            isMusic = bool.Parse(PlayerPrefs.GetString("IsMusic", isMusic.ToString()));
            return isMusic;
        }
        set
        {
            isMusic = value;
            PlayerPrefs.SetString("IsMusic", isMusic.ToString());
            PlayerPrefs.Save();
        }
    }

    public GameDifficulty Difficulty
    {
        get
        {
            // Falls back to the enum value 1 when nothing is saved. The setter writes the cached
            // field, but this getter never reads it.
            int difficultID = 1;
            if (PlayerPrefs.HasKey("Difficulty"))
            {
                difficultID = PlayerPrefs.GetInt("Difficulty");
            }
            return (GameDifficulty)difficultID;
        }

        set
        {
            difficulty = value;
            PlayerPrefs.SetInt("Difficulty", (int)difficulty);
            PlayerPrefs.Save();
        }
    }

    public List<bool> CarUnlock
    {
        get
        {
            List<bool> lstBoolean = new List<bool>();
            // Each comma-separated item is one bool. For example, "True,False,True" gives three
            // cars with the first and third unlocked. The list length follows the stored text, not
            // CarCount.
            string unlockStr = PlayerPrefs.GetString("CarUnlock", string.Empty);
            if (unlockStr != string.Empty)
            {
                string[] unlockArray = unlockStr.Split(',');
                for (int i = 0; i < unlockArray.Length; i++)
                {
                    lstBoolean.Add(bool.Parse(unlockArray[i]));
                }
            }
            else
            {
                // When nothing is saved yet, the list has CarCount (7) entries with only index 0
                // unlocked, so the first vehicle is always open on a fresh install.
                for (int i = 0; i < GameDefine.CarCount; i++)
                {
                    if (i == 0)
                    {
                        lstBoolean.Add(true);
                    }
                    else
                    {
                        lstBoolean.Add(false);
                    }
                }
            }
            return lstBoolean;
        }
        set
        {
            string unlockStr = string.Empty;
            // Puts a comma after every item but the last. An empty list stores an empty string,
            // which the getter treats as nothing saved and replaces with the defaults.
            for (int i = 0; i < value.Count; i++)
            {
                unlockStr += value[i];
                if (i + 1 < value.Count)
                {
                    unlockStr += ",";
                }
            }
            PlayerPrefs.SetString("CarUnlock", unlockStr);
            PlayerPrefs.Save();
        }
    }

    public int SelectCarId
    {
        get
        {
            // With no saved key this returns the cached field, which is 0 on a fresh run, meaning
            // the first vehicle.
            if (PlayerPrefs.HasKey("SelectCarId"))
            {
                selectCarId = PlayerPrefs.GetInt("SelectCarId");
            }
            return selectCarId;
        }
        set
        {
            selectCarId = value;
            PlayerPrefs.SetInt("SelectCarId", selectCarId);
        }
    }

    public Dictionary<AttributeType, int> TaxiAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> taxiAttributeLv = new Dictionary<AttributeType, int>();
            // Parses "Name:level" pairs. For example, two entries at levels 2 and 0 stored as
            // "<nameA>:2,<nameB>:0" become a dictionary with two keys. A name that matches no
            // listed type maps to AttributeType.None. A repeated key makes Dictionary.Add throw,
            // and an item with no ":level" part or a level that is not a number throws while
            // parsing.
            string attributeLv = PlayerPrefs.GetString("TaxiAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        taxiAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                // Default for a vehicle that was never upgraded: every attribute type in
                // CarManager's list, each at level 0.
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    taxiAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return taxiAttributeLv;
        }
        set
        {
            // count tracks the position inside the foreach, so the comma goes after every pair but
            // the last. Keys are written with the enum's ToString, which GetAttributeType matches
            // when reading back.
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("TaxiAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> SUVAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> suvAttributeLv = new Dictionary<AttributeType, int>();
            // Uses the same format, defaults and failure cases as TaxiAttributeLv, under its own
            // key, so each vehicle keeps its own upgrade levels.
            string attributeLv = PlayerPrefs.GetString("SUVAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        suvAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    suvAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return suvAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("SUVAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> FireTruckAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> fireTruckAttributeLv = new Dictionary<AttributeType, int>();
            // Laid out like TaxiAttributeLv: "Name:level" pairs, with zero-level defaults when the
            // key is missing.
            string attributeLv = PlayerPrefs.GetString("FireTruckAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        fireTruckAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    fireTruckAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return fireTruckAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("FireTruckAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> PoliceAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> policeAttributeLv = new Dictionary<AttributeType, int>();
            // Laid out like TaxiAttributeLv, stored under the PoliceAttributeLv key.
            string attributeLv = PlayerPrefs.GetString("PoliceAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        policeAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    policeAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return policeAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("PoliceAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> SnowTruckAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> snowTruckAttributeLv = new Dictionary<AttributeType, int>();
            // Laid out like TaxiAttributeLv, stored under the SnowTruckAttributeLv key.
            string attributeLv = PlayerPrefs.GetString("SnowTruckAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        snowTruckAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    snowTruckAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return snowTruckAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("SnowTruckAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> MonsterAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> monsterAttributeLv = new Dictionary<AttributeType, int>();
            // Laid out like TaxiAttributeLv, stored under the MonsterAttributeLv key.
            string attributeLv = PlayerPrefs.GetString("MonsterAttributeLv", string.Empty);
            if (attributeLv != string.Empty)
            {
                string[] attributeLvs = attributeLv.Split(',');
                if (attributeLvs != null)
                {
                    for (int i = 0; i < attributeLvs.Length; i++)
                    {
                        string[] strs = attributeLvs[i].Split(':');
                        monsterAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    monsterAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return monsterAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("MonsterAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    public Dictionary<AttributeType, int> AmbulanceAttributeLv
    {
        get
        {
            Dictionary<AttributeType, int> ambulanceAttributeLv = new Dictionary<AttributeType, int>();
            // Laid out like TaxiAttributeLv, stored under the AmbulanceAttributeLv key; only the
            // local names differ.
            string ambulanceLv = PlayerPrefs.GetString("AmbulanceAttributeLv", string.Empty);
            if (ambulanceLv != string.Empty)
            {
                string[] ambulanceAttributeLvs = ambulanceLv.Split(',');
                if (ambulanceAttributeLvs != null)
                {
                    for (int i = 0; i < ambulanceAttributeLvs.Length; i++)
                    {
                        string[] strs = ambulanceAttributeLvs[i].Split(':');
                        ambulanceAttributeLv.Add(GetAttributeType(strs[0]), int.Parse(strs[1]));
                    }
                }
            }
            else
            {
                for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
                {
                    ambulanceAttributeLv.Add(GameManagers.Current.CarManager.attributeTypeList[i], 0);
                }
            }
            return ambulanceAttributeLv;
        }
        set
        {
            int count = 0;
            string attributeStr = string.Empty;
            foreach (var item in value)
            {
                count++;
                attributeStr += item.Key + ":" + item.Value;
                if (count < value.Count)
                {
                    attributeStr += ",";
                }
            }
            PlayerPrefs.SetString("AmbulanceAttributeLv", attributeStr);
            PlayerPrefs.Save();
        }
    }

    private AttributeType GetAttributeType(string type)
    {
        // Searches CarManager.attributeTypeList in order by exact name, case included. A name that
        // is not in the list comes back as AttributeType.None.
        for (int i = 0; i < GameManagers.Current.CarManager.attributeTypeList.Count; i++)
        {
            if (GameManagers.Current.CarManager.attributeTypeList[i].ToString().Equals(type))
            {
                return GameManagers.Current.CarManager.attributeTypeList[i];
            }
        }
        return AttributeType.None;
    }
}
