// Replaces the SharedMemory package, which no registry serves here: an array of T shared
// between processes, as a memory-mapped file named after the array in the temp folder, holding
// the values alone with no header.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace SharedMemory
{
    public class SharedArray<T> : IEnumerable<T>, IDisposable where T : struct
    {
        private static readonly int ElementSize = Marshal.SizeOf<T>();

        private readonly MemoryMappedFile file;
        private readonly MemoryMappedViewAccessor view;

        /// <summary>
        /// Opens the array that another side created; throws FileNotFoundException when there is none.
        /// </summary>
        public SharedArray(string name)
            : this(name, FileMode.Open, 0)
        {
        }

        /// <summary>
        /// Creates the array, with length elements, all zero.
        /// </summary>
        public SharedArray(string name, int length)
            : this(name, FileMode.Create, (long)length * ElementSize)
        {
        }

        private SharedArray(string name, FileMode mode, long capacity)
        {
            FileStream stream = new FileStream(Path.Combine(Path.GetTempPath(), name), mode, FileAccess.ReadWrite, FileShare.ReadWrite);
            file = MemoryMappedFile.CreateFromFile(stream, null, capacity, MemoryMappedFileAccess.ReadWrite, HandleInheritability.None, false);
            view = file.CreateViewAccessor();
            Length = (int)(stream.Length / ElementSize);
        }

        public int Length { get; }

        public T this[int index]
        {
            get
            {
                view.Read(CheckedOffset(index), out T value);
                return value;
            }
            set
            {
                view.Write(CheckedOffset(index), ref value);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            T[] values = new T[Length];
            view.ReadArray(0, values, 0, Length);
            return ((IEnumerable<T>)values).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            view.Dispose();
            file.Dispose();
        }

        private long CheckedOffset(int index)
        {
            if (index < 0 || index >= Length)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return (long)index * ElementSize;
        }
    }
}
