using System;
using UnityEngine;

/// <summary>
/// Finds the player's save at start and tells the listeners, such as the settings menu.
/// </summary>
public class GameServicesManager : MonoBehaviour
{
    public static Action<SaveData> OnSaveDataDiscovered;

    private void Start()
    {
        SaveData.CurrentSave = DataSaver.Load();

        if (OnSaveDataDiscovered != null)
        {
            OnSaveDataDiscovered(SaveData.CurrentSave);
        }
    }
}
