using System;

// Marks a method taking an int so the editor offers the named enum's values for it.
[AttributeUsage(AttributeTargets.Method)]
public class EnumActionAttribute : Attribute
{
    public Type enumType;

    public EnumActionAttribute(Type enumType)
    {
        this.enumType = enumType;
    }
}
