/*
 * Holds the round and player-state flow: one current player object switched through
 * SetPlayerState, a candidate vehicle registered while in range, and round totals for money and
 * destroyed vehicles. BeginGame spawns or reuses the starting vehicle and switches to it. Capture
 * and Die both end in FinishPlaying, which records stats, switches to the dead state, raises
 * OnRoundEnd and saves. Vehicle lookups resolve catalog entries by the ID of a state object or a
 * saved string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	public static Action OnRoundEnd;
	
	public List<PurchaseableVehicle> PurchaseableVehicles;
	public StateObjectBase StartState;
	public StateObjectBase DeadState;
	public StateObjectBase PersonState;

	[SerializeField]
	private Transform[] SpawnPoints;

	public Transform MainCamera;

	public static StateObjectBase Candidate;

	public static StateObjectBase CurrentPlayerObject { get; private set; }
    public static Action<StateObjectBase> StateSwitch;
    public static bool IsCurrentPlayerObject(StateObjectBase stateObject)
    {
        // Throws when there is no current player object, such as after EndRound clears it.
        return CurrentPlayerObject.Equals(stateObject);
    }

	public static void RegisterObjectInRange(StateObjectBase obj)
	{
		// Registers only when obj isn't current, the current object can't be exited, obj isn't
		// already the candidate, and the game state reports OnTheLam.
		if (obj == CurrentPlayerObject || CurrentPlayerObject.CanExit || Candidate == obj || !GameStateManager.Instance.CurrentGameState.OnTheLam()) { return; }

		Candidate = obj;
		UIManager.Instance.EnableControl(ControlsComponent.SwitchVehicle);
	}

	public static void UnregisterObjects()
	{		
		Candidate = null;
		UIManager.Instance.DisableControl(ControlsComponent.SwitchVehicle);
	}

	public static void SetPlayerState(StateObjectBase state)
	{
		if(CurrentPlayerObject != null)
		{
			// The old state is disabled before the new one is enabled, and the new one receives
			// the old as lastState, which is null on the first call.
			CurrentPlayerObject.Disable(state);
		}

		state.Enable(CurrentPlayerObject);
        // CurrentPlayerObject is updated only after Enable, so during Enable it still names the
        // previous state.
        CurrentPlayerObject = state;        

        if (StateSwitch != null) {
            StateSwitch(state);
        }
	}

	public static void EndRound()
	{		
		Candidate = null;
		CurrentPlayerObject = null;
	}

    public float ThrottleMultiplier = 1f;
    public float TopSpeed = -1f;

	#region Properties
	public PurchaseableVehicle GetVehicle(StateObjectBase vehicle)
	{
        return GetVehicle(vehicle.ID);
	}

	public PurchaseableVehicle GetVehicle(string vehicle)
	{
		return PurchaseableVehicles.Find(x => x.ID == vehicle);
	}

    public int GetLastUsedVehicleIndex()
    {
        // If the saved last car has no entry, GetVehicle yields null and IndexOf then gives -1.
        return GetVehicleIndex(GetVehicle(SaveData.CurrentSave.LastUsedCar));
    }

    public int GetVehicleIndex(PurchaseableVehicle vehicle)
    {
        return PurchaseableVehicles.IndexOf(vehicle);
    }

	public List<PurchaseableVehicle> GetPurchasedVehicles()
	{
		List<string> ids = new List<string>();
		foreach (VehicleSave save in SaveData.CurrentSave.GetBoughtItems()) {
			ids.Add (save.VID);
		}

		// Keeps catalog entries whose ID matches a VID from GetBoughtItems, in catalog order,
		// which is cost order after Awake.
		return PurchaseableVehicles.FindAll(x => ids.Contains(x.ID));
	}

	public bool CanChase
	{
		get 
		{	
			if (CurrentPlayerObject == null) { return false; } 
			// True only when there is a player object, its state type isn't Neither, and the game
			// state is Chased.
			return (CurrentPlayerObject.ObjectState != StateType.Neither) && (GameStateManager.Instance.CurrentGameState == GameState.Chased);
		}
	}

	public Transform Target
	{
		get 
		{
			if (CurrentPlayerObject == null) { return null; }			
			return CurrentPlayerObject.transform; 
		}
	}

	public float Sensitivity
	{
		get { return SaveData.CurrentSave.Sensitivity; }
	}

	public int RoundMoneyAcquired { get; private set; }
	public int RoundVehiclesDestroyed { get; private set; }
	public float RoundTime { get; set; }
	#endregion

	/// <summary>
	/// Gets the dead object.
	/// </summary>
	/// <value>The dead object.</value>
	public Transform DeadObject { get; private set; }

	#region Round-specific Methods
	public void CreateStartingVehicle()
	{
		var vehicleData = GetVehicle(SaveData.CurrentSave.LastUsedCar);
        var spawnIndex = UnityEngine.Random.Range(0, SpawnPoints.Length);
		// SpawnPoints must not be empty; the integer Range excludes its upper bound, so any index
		// it returns is valid.
		FirstState = Instantiate(vehicleData.Car, SpawnPoints[spawnIndex].position, SpawnPoints[spawnIndex].rotation);
	}

	public StateObjectBase FirstState;

    public void DestroyStartingVehicle()
    {
        if (FirstState != null) {
            Destroy(FirstState.gameObject);
        }
    }
	#endregion

	private void Awake()
	{		
		Instance = this;
		RoundVehiclesDestroyed = 0;
		// After this sort, every index lookup uses cost order; OrderBy is stable, so equal costs
		// keep inspector order.
		PurchaseableVehicles = PurchaseableVehicles.OrderBy(x => x.Cost).ToList();
	}

	private void Start()
	{		
		SetPlayerState(StartState);

		foreach (var vehicle in PurchaseableVehicles) {
			vehicle.SetValues ();		
		}
	}

	public void Pause()
	{                  
		UIManager.Instance.OpenPauseMenu();
		DataSaver.Save();
	}

	public void Resume()
	{
		UIManager.Instance.Resume();
	}

	public void BeginGame()
	{
		UIManager.Instance.BeginGame();

		// FirstState is reused if it was already created and not destroyed by
		// DestroyStartingVehicle.
		if (FirstState == null) {
			CreateStartingVehicle();
		}
		
		SetPlayerState(FirstState);		

		GameStateManager.ChangeGameState(GameState.Undetected);
	}

	public void Capture()
	{        
		if (!GameStateManager.Instance.CurrentGameState.OnTheLam()) { return; }

		UIManager.Instance.Lose(GameState.Busted);
		GameStateManager.ChangeGameState(GameState.Busted);

		SaveData.CurrentSave.AddBust();

		FinishPlaying();
	}

	public Vector3 DeadVelocity;

	public void Die(Transform newObject, Vector3 velocity)
	{
		DeadObject = newObject;
		DeadVelocity = velocity;

		UIManager.Instance.Lose(GameState.Dead);		
		GameStateManager.ChangeGameState(GameState.Dead);

		SaveData.CurrentSave.AddDeath();

		FinishPlaying();
	}

	private void FinishPlaying()
	{
		// Stats are reported before switching to DeadState and cash is added after it; OnRoundEnd
		// subscribers run after the save data is updated but before it is written.
		SaveData.CurrentSave.TrySetLongestTime(GameTimer.Instance.Duration);
		SaveData.CurrentSave.ReportRoundMoney(RoundMoneyAcquired);

		SetPlayerState(DeadState);

		SaveData.CurrentSave.AddToCash(RoundMoneyAcquired);
		SaveData.CurrentSave.ReportVehiclesDestroyed(RoundVehiclesDestroyed);

		if (OnRoundEnd != null) {
			OnRoundEnd();
		}

		DataSaver.Save();
	}

	public void SwitchCameraView()
	{
        CurrentPlayerObject.MoveToNextCamera();
	}

	public void Switch()
	{
		// Exiting to PersonState takes precedence over entering a candidate; with neither, nothing
		// happens.
		if (CurrentPlayerObject.CanExit) {
			SetPlayerState(PersonState);
			return;
		}

		if (Candidate != null) {					
			SetPlayerState(Candidate);		
			return;
		}
	}

	public void ReportDestroyedVehicle()
	{
		RoundVehiclesDestroyed++;
	}

	public void AddToCash(int amount)
	{
		RoundMoneyAcquired += amount;
		UIManager.Instance.UpdateRoundScore();
	}
}
