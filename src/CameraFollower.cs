using UnityEngine;

/// <summary>
/// A camera anchor on something the player controls. While enabled it brings the main camera to
/// its Target, which is its own transform unless set; the one enabled last is the Instance.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public static CameraFollower Instance;

    public Transform Target;

    void OnEnable()
    {
        Instance = this;

        if (Target == null)
        {
            Target = transform;
        }
    }

    void LateUpdate()
    {
        Transform mainCamera = GameManager.Instance.MainCamera;
        mainCamera.position = Target.position;
        mainCamera.rotation = Target.rotation;
    }
}
