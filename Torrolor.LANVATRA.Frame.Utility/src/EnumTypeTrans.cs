/*
 * Converts a boxed number to enum T through Int16, so values outside Int16 range throw.
 */
using System;
 
public class EnumTypeTrans<T>
{
    public static T AsEnumValue(object val)
    {
        return (T)Enum.ToObject(typeof(T), Convert.ToInt16(val));
    }
}
