/*
 * Builds an instance via the public parameterless constructor, and any exception, including a
 * missing constructor, yields default(T).
 */
using UnityEngine;
using System;

public static class TypeExtension {
    public static T ExNewInstance<T>(this Type type)
    {
        try
        {
            return (T)type.GetConstructor(Type.EmptyTypes).Invoke(new object[]{});
        }catch{
            return default(T);
        }

    }
}
