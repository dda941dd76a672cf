using System.Collections.Generic;

/// <summary>
/// The player's save: cash, settings, the vehicles' progress and the records of the rounds.
/// DataSaver writes and reads it; GameServicesManager sets CurrentSave at start.
/// </summary>
[System.Serializable]
public class SaveData
{
    public static SaveData CurrentSave;

    public int Cash;
    public string LastUsedCar;

    // A new save starts with SettingsMenu's starting values and MouseLook's sensitivity.
    public int QualityLevel = SettingsMenu.StartingQuality;
    public bool AnisotropicFilter = SettingsMenu.StartingAnisotropicFilter;
    public bool AntiAliasing = SettingsMenu.StartingAntiAliasing;
    public float Volume = SettingsMenu.StartingVolume;
    public float Sensitivity = 2f;

    public List<VehicleSave> Vehicles = new List<VehicleSave>();

    public int Busts;
    public int Deaths;
    public float LongestTime;
    public int BestRoundMoney;
    public int VehiclesDestroyed;

    public SaveData() { }

    /// <summary>
    /// A new save owns its first vehicle, the cheapest, and uses it, so that Play and the store
    /// work on a first run.
    /// </summary>
    public SaveData(string firstVehicle)
    {
        GetVehicle(firstVehicle).Bought = true;
        LastUsedCar = firstVehicle;
    }

    /// <summary>
    /// A vehicle's save is made on first use, with every upgrade at stage 1.
    /// </summary>
    public VehicleSave GetVehicle(string id)
    {
        VehicleSave save = Vehicles.Find(x => x.VID == id);

        if (save == null)
        {
            save = new VehicleSave() { VID = id, ArmorUpgradeStage = 1, AccelerationUpgradeStage = 1, TopSpeedUpgradeStage = 1 };
            Vehicles.Add(save);
        }

        return save;
    }

    public List<VehicleSave> GetBoughtItems()
    {
        return Vehicles.FindAll(x => x.Bought);
    }

    public int GetUpgradeStage(string id, UpgradeType type)
    {
        VehicleSave save = GetVehicle(id);

        switch (type)
        {
            case UpgradeType.Armor:
                return save.ArmorUpgradeStage;
            case UpgradeType.Acceleration:
                return save.AccelerationUpgradeStage;
            default:
                return save.TopSpeedUpgradeStage;
        }
    }

    public void UpgradeStage(string id, UpgradeType type)
    {
        VehicleSave save = GetVehicle(id);

        switch (type)
        {
            case UpgradeType.Armor:
                save.ArmorUpgradeStage++;
                break;
            case UpgradeType.Acceleration:
                save.AccelerationUpgradeStage++;
                break;
            default:
                save.TopSpeedUpgradeStage++;
                break;
        }
    }

    public void AddToCash(int amount)
    {
        Cash += amount;
    }

    public void SubtractFromCash(int amount)
    {
        Cash -= amount;
    }

    public void AddBust()
    {
        Busts++;
    }

    public void AddDeath()
    {
        Deaths++;
    }

    /// <summary>
    /// Keeps the longest time lasted in a round.
    /// </summary>
    public void TrySetLongestTime(float time)
    {
        if (time > LongestTime)
        {
            LongestTime = time;
        }
    }

    /// <summary>
    /// Keeps the most money earned in one round.
    /// </summary>
    public void ReportRoundMoney(int money)
    {
        if (money > BestRoundMoney)
        {
            BestRoundMoney = money;
        }
    }

    public void ReportVehiclesDestroyed(int count)
    {
        VehiclesDestroyed += count;
    }
}
