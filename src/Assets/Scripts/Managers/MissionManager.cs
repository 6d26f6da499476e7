/*
 * Loads mission definitions from one JSON text resource per stage into lists split by zone, gives
 * every parsed mission a running index across all stages, and keeps per-mission star flags in an
 * encrypted file under the persistent data path. LoadMissions must run first: it fills stages and
 * totalOfMissions, which SetCurrentMission, GetMissionsbyZone and ResetStars read. It then loads
 * or creates the star file and asks the set and lure managers to load. CurrentMission comes either
 * from the saved progress index or from SelectMission, and the star accessors index missionStars
 * by the position the caller passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using System;
using System.Globalization;

public class MissionManager : Singleton<MissionManager>
{
    /// <summary>
    /// Both start as empty Mission objects in Awake; CurrentMission is later replaced by
    /// SetCurrentMission or SelectMission.
    /// </summary>
    public Mission SelectedMission, CurrentMission;
    /// <summary>
    /// One entry per StageType value, added in enum order by LoadMissions.
    /// </summary>
    public List<Stage> stages;
    /// <summary>
    /// Filled from the star file or rebuilt by ResetStars; the accessors index it directly, so its
    /// length must cover any index they receive.
    /// </summary>
    public MissionStar[] missionStars;
    public ContrastedBait[] contrastedBaitsPerSelectedMission;

    public List<Mission> Missions { get; set; }
    /// <summary>
    /// After LoadMissions this is the number of missions parsed, including any whose zone put them
    /// in no list.
    /// </summary>
    public int totalOfMissions { get; set; }
    public bool MissionsLoaded { get; set; }

    void Awake()
    {
        this.CurrentMission = new Mission();
        this.SelectedMission = new Mission();

        stages = new List<Stage>();
        totalOfMissions = 0;

        MissionsLoaded = false;
    }

    public void LoadMissions()
    {
        // Repeated calls do nothing, so the star file and the other managers' loads run only once.
        if (MissionsLoaded)
            return;

        stages.Clear();
        // The counter runs one ahead while parsing: each mission takes totalOfMissions - 1 and
        // then increments it. With 3 missions the indices are 0, 1 and 2, the counter ends at 4,
        // and the decrement after the loop leaves 3.
        totalOfMissions = 1;

        foreach (StageType stageType in Enum.GetValues(typeof(StageType)))
        {
            TextAsset txtAsset;
            // The resource path uses the enum's integer value, so a value of 0 reads
            // "Json/Stage0"; every StageType value needs a matching text asset.
            txtAsset = (TextAsset)Resources.Load(String.Format("Json/Stage{0}", (int)stageType));
            IList stageMissions = JsonReader.Deserialize<IList>(txtAsset.ToString());

            Stage stage = new Stage();
            stage.stageType = stageType;
            stage.missionsZone1 = new List<Mission>();
            stage.missionsZone2 = new List<Mission>();
            stage.missionsZone3 = new List<Mission>();

            foreach (var j in stageMissions)
            {
                IDictionary jsonMission = (IDictionary)j;

                Mission m = new Mission();
                m.Name = (string)jsonMission["Name"];
                m.Scene = (string)jsonMission["Scene"];
                m.TargetDescription = (string)jsonMission["TargetDescription"];
                m.Zone = (int)jsonMission["Zone"];
                m.Type = (MissionType)jsonMission["Type"];
                m.Style = (MissionStyle)jsonMission["Style"];
                m.isRestrictive = (bool)jsonMission["Restrictive"];
                m.TargetQuantity = (int)jsonMission["TargetQuantity"];
                // Integer and boolean fields are cast straight from the deserialized objects,
                // while fractional values are stored as strings and parsed with the invariant
                // culture so a '.' separator parses the same on every device locale.
                m.MinutesPerMission = Single.Parse((string)jsonMission["MinutesPerMission"], CultureInfo.InvariantCulture.NumberFormat);

                m.Target = new List<string>();
                // The Target, Fishes and FishesWeight keys must be present; an empty array just
                // leaves an empty list.
                if (((IList)jsonMission["Target"]).Count > 0)
                {
                    m.Target = new List<string>();
                    for (int i = 0; i < ((IList)jsonMission["Target"]).Count; i++)
                    {
                        m.Target.Add((string)((IList)jsonMission["Target"])[i]);
                    }
                }

                m.Fishes = new List<string>();
                if (((IList)jsonMission["Fishes"]).Count > 0)
                {
                    for (int i = 0; i < ((IList)jsonMission["Fishes"]).Count; i++)
                    {
                        m.Fishes.Add((string)((IList)jsonMission["Fishes"])[i]);
                    }
                }

                m.FishesWeight = new List<float>();
                if (((IList)jsonMission["FishesWeight"]).Count > 0)
                {
                    for (int i = 0; i < ((IList)jsonMission["FishesWeight"]).Count; i++)
                    {
                        // Fish weights are strings in the JSON and are parsed like the other float
                        // fields.
                        m.FishesWeight.Add(Single.Parse((string)((IList)jsonMission["FishesWeight"])[i], CultureInfo.InvariantCulture.NumberFormat));
                    }
                }

                m.TargetWeight = Single.Parse((string)jsonMission["TargetWeight"], CultureInfo.InvariantCulture.NumberFormat);
                m.TargetWidth = Single.Parse((string)jsonMission["TargetWidth"], CultureInfo.InvariantCulture.NumberFormat);
                m.TargetTime = (string)jsonMission["TargetTime"];
                m.TargetDistance = Single.Parse((string)jsonMission["TargetDistance"], CultureInfo.InvariantCulture.NumberFormat);
                m.MaxBillReward = (int)jsonMission["MaxBillReward"];
                m.MaxGoldReward = (int)jsonMission["MaxGoldReward"];
                m.AttractionRequired = Single.Parse((string)jsonMission["AttractionRequired"], CultureInfo.InvariantCulture.NumberFormat);
                m.StrengthRequired = Single.Parse((string)jsonMission["StrengthRequired"], CultureInfo.InvariantCulture.NumberFormat);
                m.TensionRequired = Single.Parse((string)jsonMission["TensionRequired"], CultureInfo.InvariantCulture.NumberFormat);
                // The index is global across stages, so the first mission of the first stage gets
                // 0 and indices ascend within each zone list.
                m.MissionIndex = totalOfMissions - 1;

                // Only the mission with index 0 is flagged as the tutorial.
                if (m.MissionIndex == 0)
                    m.isTutorial = true;

                // A mission whose zone is not 1, 2 or 3 still uses up an index and counts toward
                // the total, but it is stored in no list, so no lookup can find it.
                switch(m.Zone){
                case 1:
                    stage.missionsZone1.Add(m);
                    break;
                case 2:
                    stage.missionsZone2.Add(m);
                    break;
                case 3:
                    stage.missionsZone3.Add(m);
                    break;
                default:
                    break;
                }

                totalOfMissions++;
            }

            stages.Add(stage);
        }

        // Removes the extra increment left by the last mission.
        totalOfMissions--;

        // Saved progress is applied only when it is below the mission count; otherwise
        // CurrentMission keeps its previous value.
        if (Singleton<SingletonUserData>.Instance.currentMissionProgress < totalOfMissions)
            SetCurrentMission(Singleton<SingletonUserData>.Instance.currentMissionProgress);

        MissionsLoaded = true;

        // This runs after totalOfMissions is final, because ResetStars sizes the star array from
        // it when no star file exists.
        LoadStars();

        Singleton<SetsManager>.Instance.LoadSets();

        Singleton<LuresManager>.Instance.LoadLureSets();
    }

    /// <summary>
    /// Because indices ascend within a zone list, a list is searched only when its last index is at
    /// least the target. For a target of 5, a zone holding 0 to 3 is skipped. Every zone list must
    /// be non-empty, since its last element is read. If nothing matches, CurrentMission is left
    /// unchanged.
    /// </summary>
    public void SetCurrentMission(int currentMissionIndex)
    {
        foreach (Stage s in stages)
        {
            if (s.missionsZone1[s.missionsZone1.Count - 1].MissionIndex >= currentMissionIndex)
            {
                foreach (Mission m in s.missionsZone1)
                {
                    int j = m.MissionIndex;
                    if (j.Equals(currentMissionIndex))
                    {
                        CurrentMission = m;
                        break;
                    }
                }
            }

            if (s.missionsZone2[s.missionsZone2.Count - 1].MissionIndex >= currentMissionIndex)
            {
                foreach (Mission m in s.missionsZone2)
                {
                    int j = m.MissionIndex;
                    if (j.Equals(currentMissionIndex))
                    {
                        CurrentMission = m;
                        break;
                    }
                }
            }

            if (s.missionsZone3[s.missionsZone3.Count - 1].MissionIndex >= currentMissionIndex)
            {
                foreach (Mission m in s.missionsZone3)
                {
                    if (m.MissionIndex.Equals(currentMissionIndex))
                    {
                        CurrentMission = m;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// For an unknown stage each zone lookup returns an empty list, so the total is 0.
    /// </summary>
    public int GetTotalMissionByStage(StageType stageType)
    {
        return GetMissionsbyZone(1, stageType).Count + GetMissionsbyZone(2, stageType).Count + GetMissionsbyZone(3, stageType).Count;
    }

    /// <summary>
    /// Returns the stage's stored list itself, so changes the caller makes alter the loaded data. A
    /// zone outside 1 to 3 or a missing stage yields a new empty list.
    /// </summary>
    public List<Mission> GetMissionsbyZone(int zone, StageType stageType)
    {
        foreach (Stage stage in stages)
        {
            if (stage.stageType.Equals(stageType))
            {
                switch (zone)
                {
                    case 1:
                        return stage.missionsZone1;
                    case 2:
                        return stage.missionsZone2;
                    case 3:
                        return stage.missionsZone3;
                    default:
                        break;
                }
                // The search stops at the first stage of that type, even when the zone number
                // matched no case.
                break;
            }
        }

        return new List<Mission>();
    }

    /// <summary>
    /// Replaces CurrentMission with the given object directly, without any index lookup.
    /// </summary>
    public void SelectMission(Mission mission)
    {
        CurrentMission = mission;
    }

    public void UnlockCurrentMission()
    {
    }

    #region Json

    /// <summary>
    /// When the star file is absent, this creates the Json folder and writes fresh all-false flags.
    /// Otherwise it decrypts and deserializes the saved records, and the array length then follows
    /// the file rather than totalOfMissions.
    /// </summary>
    void LoadStars()
    {
        FileInfo sFileInfo = new FileInfo(Application.persistentDataPath + "/Json/Stars");

        if (null == sFileInfo || !sFileInfo.Exists)
        {
            DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath + "/Json");
            if (!di.Exists)
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Json");
            }

            // The array must be filled before saving, because SaveStars serializes missionStars as
            // it stands.
            ResetStars();
            SaveStars();
        }
        else
        {
            StreamReader r = new StreamReader(Application.persistentDataPath + "/Json/Stars");
            string stars = Utils.DecryptString(r.ReadToEnd());
            r.Close();

            IList stageMissions = JsonReader.Deserialize<IList>(stars);

            missionStars = new MissionStar[stageMissions.Count];

            int index = 0;
            foreach (var j in stageMissions)
            {
                missionStars[index] = new MissionStar();
                IDictionary jsonMissionStar = (IDictionary)j;

                missionStars[index].MissionIndex = (int)jsonMissionStar["MissionIndex"];

                // Copies the saved flags element by element into the Stars array that the new
                // MissionStar already holds.
                for (int i = 0; i < ((bool[])jsonMissionStar["Stars"]).Length; i++)
                {
                    missionStars[index].Stars[i] = ((bool[])jsonMissionStar["Stars"])[i];
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Overwrites the whole file with the encrypted JSON of every record. The Json folder must
    /// already exist, which LoadStars ensures when the file is absent.
    /// </summary>
    public void SaveStars()
    {
        StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Json/Stars");
        writer.Write(Utils.Encrypt(JsonWriter.Serialize(missionStars)));
        writer.Close();
    }

    public void ResetStars()
    {
        // Builds one record per mission with all three flags false. Record MissionIndex values are
        // 1-based (i + 1), so the mission with index 0 gets a record numbered 1.
        missionStars = new MissionStar[totalOfMissions];
        for (int i = 0; i < totalOfMissions; i++)
        {
            missionStars[i] = new MissionStar();
            missionStars[i].MissionIndex = i + 1;
            missionStars[i].Stars[0] = false;
            missionStars[i].Stars[1] = false;
            missionStars[i].Stars[2] = false;
        }
    }

    /// <summary>
    /// indexMission is an array position. The stored array itself is returned, so writing to it
    /// changes the flags in memory. An empty star array yields a new array of three false flags.
    /// </summary>
    public bool[] GetStarsFromMission(int indexMission)
    {
        if (missionStars.Length > 0)
        {
            return missionStars[indexMission].Stars;
        }
        return new bool[3];
    }

    /// <summary>
    /// starNumber is 1-based, so star 1 writes Stars[0]. The method returns false only when the
    /// star array is empty, and changes stay in memory until SaveStars runs.
    /// </summary>
    public bool SetStarsToMission(int indexMission, int starNumber, bool value)
    {
        if (missionStars.Length > 0)
        {
            missionStars[indexMission].Stars[starNumber - 1] = value;
            return true;
        }
        return false;
    }

    #endregion
}
