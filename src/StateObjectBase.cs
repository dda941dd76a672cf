/*
 * Base for objects that can become the active player state. Enable tags the object as the player
 * collider, applies its controls to the UI, turns on its toggled scripts, shows the starting
 * camera and raises EnableEvent. Disable tags it as an obstacle, turns the scripts off and hides
 * every camera. Scripts start disabled from Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StateObjectBase : MonoBehaviour
{
    public Action EnableEvent;

    public string ID;
    public StateType ObjectState;
    public bool CanExit;

    [SerializeField]
    protected bool MoveToLastStatePosition;
    [SerializeField]
    protected Transform DropoffPosition;

    public List<CameraFollower> cameraObjects;
    [SerializeField]
    public List<Behaviour> toggledScripts;
    public List<ControlsComponent> ControlsActivated;

    private int m_CameraIndex;

    public float CaptureTime = 3f;

    [SerializeField]
    private Vector3 Offset = new Vector3(0f, 2f, 0f);

    [SerializeField]
    private int startingIndex;

    protected virtual void Awake() {
        ToggleScripts(false);
    }

    public virtual void Enable(StateObjectBase lastState)
    {
        gameObject.tag = TagManager.PlayerColliderTag;

        UIManager.Instance.SetControls(ControlsActivated);
        ToggleScripts(true);
        MoveCameraToIndex(startingIndex);

        if(EnableEvent != null) {
            EnableEvent();
        }

        if(lastState == null) {
            return;
        }

        // The object moves only when there is a previous state, going to that state's dropoff
        // point plus its offset.
        if(MoveToLastStatePosition) {
            transform.position = lastState.GetDropOffPosition();
        }
    }

    public virtual void Disable(StateObjectBase newState)
    {
        gameObject.tag = TagManager.ObstacleTag;

        ToggleScripts(false);
        // Index -1 matches no camera, so all of them are disabled.
        MoveCameraToIndex(-1);
    }

    public void MoveToNextCamera()
    {
        // Wraps around: with three cameras, index 2 goes to 0, and after Disable's -1 it also goes
        // to 0.
        m_CameraIndex = (m_CameraIndex + 1) % cameraObjects.Count;

        MoveCameraToIndex(m_CameraIndex);
    }

    protected virtual void MoveCameraToIndex(int index)
    {
        // The next switch counts on from the camera shown here.
        m_CameraIndex = index;
        for (var i = 0; i < cameraObjects.Count; i++) {
            cameraObjects[i].enabled = index == i;
        }
    }

    public void SetCamera(CameraFollower follower) {
        for(var i = 0; i < cameraObjects.Count; i++) {
            if(cameraObjects[i] != follower) {
                continue;
            }

            MoveCameraToIndex(i);
            return;
        }

        // A follower that is not in the list is appended and shown.
        cameraObjects.Add(follower);
        MoveCameraToIndex(cameraObjects.Count - 1);
    }

    protected virtual void ToggleScripts(bool enabled) {
        for(var i = 0; i < toggledScripts.Count; i++) {
            toggledScripts[i].enabled = enabled;
        }
    }

    public Vector3 GetDropOffPosition() {
        // The default offset lifts the point 2 units above the dropoff transform.
        return DropoffPosition.position + Offset;
    }

    public virtual float CaptureRate() { return 1f; }
}
