/*
 * Links this object to a state, defaulting to the root's StateObjectBase.
 */
using UnityEngine;

public class StateEntryTarget : MonoBehaviour 
{
	public StateObjectBase State;

	void Reset()
	{
		State = transform.root.GetComponent<StateObjectBase> ();
	}
}
