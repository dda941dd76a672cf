/// <summary>
/// Extension methods that forward to the static PropPool instance, so a type or a prop can create,
/// reserve, add or recycle pooled props directly. PropPool's Awake must have set that instance
/// first. The three-argument AddObject ignores its type argument and uses the prop's own type.
/// </summary>
public static class PropPoolExtension {
    public static Prop Create(this PrimitivePropType type) {
        return PropPool.Instance.CreateProp(type);
    }

    public static Prop[] CreateRange(this PrimitivePropType type, int count) {
        return PropPool.Instance.CreatePropRange(type, count);
    }

    public static void AddObject(this Prop prop, int count = 1) {
        AddObject(prop, prop.Type, count);
    }

    public static void AddObject(this Prop prop, PrimitivePropType type, int count) {
        PropPool.Instance.CreatePropObject(prop, count);
    }

    public static void AddReserved(this PrimitivePropType type, int count) {
        PropPool.Instance.CreateProp(type, count);
    }

    public static void Delete(this Prop p) {
        PropPool.Instance.Recycle(p);
    }

    public static void Delete(this Prop[] p) {
        PropPool.Instance.Recycle(p);
    }

}
