// Stand-in for Malee's Reorderable List (Unity editor package, not available from a registry here): ReorderableArray<T> and [Reorderable]; the items live in one serialized list field.
using System;
using System.Collections.Generic;

namespace Malee
{
    [Serializable]
    public abstract class ReorderableArray<T>
    {
        [UnityEngine.SerializeField] private List<T> array = new List<T>();

        public T this[int index] { get { return array[index]; } }
        public int Length { get { return array.Count; } }
        public void Add(T item) { array.Add(item); }
        public bool Remove(T item) { return array.Remove(item); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : UnityEngine.PropertyAttribute { }
}
