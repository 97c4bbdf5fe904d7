/*
 * Makes a shallow copy of any object by calling the protected object.MemberwiseClone through a
 * delegate. The delegate is looked up and bound once per type T, and is offered both as a static
 * helper and as an extension method.
 */
using System;

namespace EFMat
{
    public static class EFMatCloneUtil<T>
    {
        private static readonly Func<T, object> clone = (Func<T, object>)Delegate.CreateDelegate(
            typeof(Func<T, object>),
            typeof(T).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance |
                                                   System.Reflection.BindingFlags.NonPublic));

        public static T ShallowClone(T obj)
        {
            return (T)clone(obj);
        }
    }

    public static class EFMatCloneUtil
    {
        public static T ShallowClone<T>(this T obj)
        {
            return EFMatCloneUtil<T>.ShallowClone(obj);
        }
    }
}
