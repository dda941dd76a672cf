using System.IO;
using UnityEngine;

/// <summary>
/// Writes the current save to a file under Application.persistentDataPath and reads it back.
/// </summary>
public static class DataSaver
{
    private const string FileName = "save.json";

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, FileName); }
    }

    public static void Save()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(SaveData.CurrentSave));
    }

    /// <summary>
    /// Gives the saved data, or a new save owning the cheapest vehicle when there is none.
    /// </summary>
    public static SaveData Load()
    {
        if (!File.Exists(SavePath))
        {
            return new SaveData(GameManager.Instance.PurchaseableVehicles[0].ID);
        }

        return JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
    }
}
