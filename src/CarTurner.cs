using UnityEngine;

/// <summary>
/// Turns a store carousel model slowly about its vertical axis.
/// </summary>
public class CarTurner : MonoBehaviour
{
    [SerializeField]
    private float degreesPerSecond = 15f;

    void Update()
    {
        transform.Rotate(0f, degreesPerSecond * Time.deltaTime, 0f);
    }
}
