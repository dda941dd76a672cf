/*
 * Holds the static instance and a lazily created list of every tile prop handler registered with
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropManager : MonoBehaviour
{
    public static PropManager Instance;

    List<TilePropHandler> Instances;
    public void Register(TilePropHandler handler) {
        if(Instances == null) {
            Instances = new List<TilePropHandler>();
        }

        Instances.Add(handler);
    }

    void Awake()
    {
        Instance = this;
    }
}
