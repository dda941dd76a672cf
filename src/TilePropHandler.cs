/*
 * Takes pooled props for a tile once, in Awake, and reuses them each time the tile regenerates,
 * placing each prop at one of its type's shuffled spawn points. Slots cleared by RemoveIfNecessary
 * are skipped.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(Tile))]
public class TilePropHandler : MonoBehaviour {

    [System.Serializable]
    public class PropType
    {
        public PrimitivePropType Prop;
        public int Max;
        public Transform[] SpawnPoints;

        public Prop[] CreateRange()
        {
            return Prop.CreateRange(Max);
        }
    }

    public PropType[] Props;

    public Prop[] CreatedProps;

    int totalPropCount;

    string GetID() {
        return gameObject.name;
    }

    void Awake() {
        // PropManager and PropPool instances must already exist when this Awake runs.
        PropManager.Instance.Register(this);

        totalPropCount = 0;
        for(int z = 0; z < Props.Length; z++) {
            totalPropCount += Props[z].Max;
        }

        // Slots are laid out in Props order: with Max values 2 and 3, slots 0–1 hold the first
        // type and slots 2–4 the second.
        CreatedProps = new Prop[totalPropCount];
        int count = 0;
        for (int i = 0; i < Props.Length; i++)
        {
            var props = Props[i].CreateRange();

            for(int x = 0; x < props.Length; x++) {
                CreatedProps[count] = props[x];
                count++;
            }
        }
    }

    public void RemoveIfNecessary(Prop p) {
        for(int x = 0; x < totalPropCount; x++) {
            if(CreatedProps[x] != p) {
                continue;
            }

            // Only the first matching slot is cleared.
            CreatedProps[x] = null;
            return;
        }
    }

    public void GenerateProps() {
        int prevCount = 0;

        for (int i = 0; i < Props.Length; i++) {
            var propType = Props[i];
            // Shuffling picks which spawn points are used, so each type needs at least Max points.
            propType.SpawnPoints.Shuffle();
            for (int x = 0; x < propType.Max; x++)
            {
                if (CreatedProps[prevCount] == null) {
                    //If it doesn't exist, we're going to assume that we've hit it
                } else {
                    CreatedProps[prevCount].gameObject.SetActive(true);
                    CreatedProps[prevCount].Setup(propType.SpawnPoints[x].position, propType.SpawnPoints[x].rotation, transform);

                    CreatedProps[prevCount].ResetObject();
                }

                // Advancing even past an empty slot keeps the index aligned with the layout from
                // Awake.
                prevCount++;
            }

            
        }

        
    }


}
