/*
 * Keeps, per prop type, a list of source prefabs and a list of ready instances. Awake creates an
 * empty entry of both kinds for every enum value and registers the AddProps prefabs as sources.
 * Requests take from the front of the ready list. When that list is empty, a source is shuffled to
 * the front and cloned first. Recycle puts instances back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PropPool : MonoBehaviour
{
    public static PropPool Instance;
    /// <summary>
    /// Prefabs to clone from, keyed by type; each prefab appears at most once per list.
    /// </summary>
    public Dictionary<PrimitivePropType, SmallList<Prop>> SourceProps;
    /// <summary>
    /// Instances waiting to be handed out, always taken from index 0.
    /// </summary>
    public Dictionary<PrimitivePropType, SmallList<Prop>> AvailableProps;

    public Prop[] AddProps;

    bool HasAvailableProp(int count)
    {
        return count != 0;
    }

    void AddAvailablePropType(PrimitivePropType propType)
    {
        if (!AvailableProps.ContainsKey(propType))
        {
            AvailableProps.Add(propType, new SmallList<Prop>());
        }
    }

    void AddPropSourceType(PrimitivePropType propType)
    {
        if (!SourceProps.ContainsKey(propType))
        {
            SourceProps.Add(propType, new SmallList<Prop>());
        }
    }

    /// <summary>
    /// Registers obj as a source if it is new, then instantiates count clones into the ready list;
    /// with count 0 only the registration happens.
    /// </summary>
    public void CreatePropObject(Prop obj, int count = 1) {
        PrimitivePropType type = obj.Type;

        if(!SourceProps[type].Contains(obj)) {
            SourceProps[type].Add(obj);
        }

        for(int x = 0; x < count; x++) {
            AvailableProps[type].Add(Instantiate(obj));
        }
    }

    public void CreatePropSourceObject(Prop obj) {
        var sourceObjects = SourceProps[obj.Type];

        if(!sourceObjects.Contains(obj)) {
            sourceObjects.Add(obj);
        }
    }

    /// <summary>
    /// Reserves count clones, each of a source chosen by shuffling and then taking the first, so
    /// the mix is random.
    /// </summary>
    public void CreateProp(PrimitivePropType type, int count)
    {
        SmallList<Prop> sourceProps = SourceProps[type];
        for (int x = 0; x < count; x++)
        {
            sourceProps.Shuffle();
            CreatePropObject(sourceProps[0]);
        }
    }

    /// <summary>
    /// Example: with an empty ready list, one clone is made and then removed and returned, so the
    /// ready list ends empty again.
    /// </summary>
    public Prop CreateProp(PrimitivePropType propType)
    {
        var availableProps = AvailableProps[propType];
        if (availableProps.Count == 0)
        {
            var sourceProps = SourceProps[propType];
            sourceProps.Shuffle();

            CreatePropObject(sourceProps[0]);
        }

        Prop toReturn = availableProps[0];
        availableProps.RemoveAt(0);

        return toReturn;
    }

    public Prop[] CreatePropRange(PrimitivePropType propType, int count)
    {
        var availableProps = AvailableProps[propType];

        Prop[] toReturn = new Prop[count];
        for (var i = 0; i < count; i++) {
            if (availableProps.Count == 0)
            {
                SourceProps[propType].Shuffle();

                CreatePropObject(SourceProps[propType][0]);
            }

            toReturn[i] = availableProps[0];
            availableProps.RemoveAt(0);
        }

        return toReturn;
    }

    public void Recycle(Prop obj)
    {
        AvailableProps[obj.Type].Add(obj);
    }

    /// <summary>
    /// Every item goes into the first item's type list; a different type is only logged.
    /// </summary>
    public void Recycle(Prop[] obj) {
        var availableProps = AvailableProps[obj[0].Type];

        for(var i = 0; i < obj.Length; i++) {
            if(obj[i].Type != obj[0].Type) {
                Debug.LogError("Different type! First: " + obj[0].Type + ", Second: " + obj[i].Type);
            }

            availableProps.Add(obj[i]);
        }
    }

    void Awake()
    {

        Instance = this;
        SourceProps = new Dictionary<PrimitivePropType, SmallList<Prop>>(AddProps.Length);
        AvailableProps = new Dictionary<PrimitivePropType, SmallList<Prop>>();

        // Every enum value gets both entries, so later lookups by a defined type find a list.
        foreach (PrimitivePropType s in Enum.GetValues(typeof(PrimitivePropType)))
        {
            AddPropSourceType(s);
            AddAvailablePropType(s);
        }

        for (int i = 0; i < AddProps.Length; i++)
        {
            CreatePropSourceObject(AddProps[i]);
        }
    }
}
