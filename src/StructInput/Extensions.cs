/*
 * Parses a string into enum T without regard to case; unknown names throw.
 */
using System;

namespace AsCreateStructure
{
    public static class Extensions
    {
        public static T ToEnum<T>(this string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }



    }
}
