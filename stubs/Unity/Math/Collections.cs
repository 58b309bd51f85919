// Stand-in for the Unity engine: not the engine.
using System;

namespace Unity.Collections
{
    public enum Allocator { None, Temp, TempJob, Persistent }

    public enum NativeArrayOptions { UninitializedMemory, ClearMemory }

    /// <summary>Marks a job field the job only reads.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }

    /// <summary>Array handle: copies of the struct share the same elements, as jobs expect.</summary>
    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] _items;

        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            _items = new T[length];
        }

        public int Length => _items.Length;

        public T this[int index]
        {
            get => _items[index];
            set => _items[index] = value;
        }

        public T[] ToArray() => (T[])_items.Clone();

        public void Dispose() => _items = null;
    }
}
