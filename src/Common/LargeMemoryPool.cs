using System.Collections.Generic;

namespace RENBEMEX.Common
{
	/// <summary>
	/// A pool of equal byte buffers. Take hands out a free buffer (or a new one when none is
	/// free, or when more bytes are asked than a buffer holds); Release gives it back.
	/// </summary>
	public class LargeMemoryPool
	{
		public static readonly List<LargeMemoryPool> ListOfMemoryPools = new List<LargeMemoryPool>();
		public static readonly LargeMemoryPool Instance = new LargeMemoryPool(64 * 1024, 16);

		public readonly Stack<byte[]> MemoryItems = new Stack<byte[]>();
		private readonly int m_BufferSize;

		public LargeMemoryPool(int bufferSize, int count)
		{
			m_BufferSize = bufferSize;
			for (int i = 0; i < count; i++)
			{
				MemoryItems.Push(new byte[bufferSize]);
			}
			lock (ListOfMemoryPools)
			{
				ListOfMemoryPools.Add(this);
			}
		}

		/// <summary>
		/// Free buffers in this pool.
		/// </summary>
		public int Count
		{
			get { lock (MemoryItems) return MemoryItems.Count; }
		}

		public byte[] Take(int size)
		{
			if (size > m_BufferSize)
			{
				return new byte[size];
			}
			lock (MemoryItems)
			{
				return MemoryItems.Count > 0 ? MemoryItems.Pop() : new byte[m_BufferSize];
			}
		}

		public void Release(byte[] buffer)
		{
			if (buffer.Length != m_BufferSize)
			{
				return;
			}
			lock (MemoryItems)
			{
				MemoryItems.Push(buffer);
			}
		}
	}
}
