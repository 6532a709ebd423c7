/*
 * Lets an enum member carry an attribute, so that each AdPlacement member declares its AdType
 * through AdTypeAttribute and GetAdType reads it back.
 */
using System;
using System.Linq;

public static class EnumExtensions {
    public static TAttribute GetAttribute<TAttribute>(this Enum value)
        where TAttribute : Attribute {
        var type = value.GetType();
        var name = Enum.GetName(type, value);

        // SingleOrDefault returns null when the member has no such attribute and throws when it
        // has more than one.
        return type.GetField(name)
            .GetCustomAttributes(false)
            .OfType<TAttribute>()
            .SingleOrDefault();
    }
}

public class AdTypeAttribute : Attribute {
    internal AdTypeAttribute(AdType adType) {
        this.adType = adType;
    }

    public AdType adType { get; private set; }
}

public static class AdPlacementExtensions {
    public static AdType GetAdType(this AdPlacement p) {
        AdTypeAttribute attribute = p.GetAttribute<AdTypeAttribute>();
        // Every AdPlacement member needs an AdTypeAttribute; without one, attribute is null here
        // and this access throws NullReferenceException.
        return attribute.adType;
    }
}
