// Stand-in for the inspector attribute package: Name, ReadOnly, OnValueChange and EnumFlags, declarations only.
using System;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class NameAttribute : Attribute
{
    public NameAttribute(string name) { }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class ReadOnlyAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class OnValueChangeAttribute : Attribute
{
    public OnValueChangeAttribute(string callbackName, bool onlyInPlayMode) { }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class EnumFlagsAttribute : Attribute { }
