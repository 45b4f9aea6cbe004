/*
 * Sends queued frames to one subscriber over a stream, batching them into pooled buffers with at
 * most one write in flight. Send adds a frame under the queue's lock and starts a block only when
 * no write is running. BeginBlock packs frames into one buffer and starts the asynchronous write,
 * and its callback EndBlock records statistics and calls BeginBlock again, so the chain runs until
 * the queue is empty. The reply queue object is also the lock that guards the sending and closed
 * flags, and any write failure closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using RENBEMEX.Common;

namespace RENBEMEX.MIS.DeliveryAgent
{
	/// <summary>
	/// Frames waiting to be sent to one subscriber, with their count and size in bytes.
	/// </summary>
	public class ReplyQueue
	{
		readonly Queue<byte[]> m_Frames = new Queue<byte[]>();

		public int Count { get { return m_Frames.Count; } }
		public long Size { get; private set; }

		public void Enqueue(byte[] frame)
		{
			m_Frames.Enqueue(frame);
			Size += frame.Length;
		}

		public byte[] Peek()
		{
			return m_Frames.Peek();
		}

		public byte[] Dequeue()
		{
			byte[] frame = m_Frames.Dequeue();
			Size -= frame.Length;
			return frame;
		}
	}

	/// <summary>
	/// State of the asynchronous write of the block being sent.
	/// </summary>
	public class AsyncStatus
	{
		public long BytesProcessed;
		public long BytesRemaining;
		public bool AsyncStatusCompleted = true;
		public IAsyncResult AsyncResult;
	}

	public class DeliveryClientStatistics
	{
		public long TotalByteRecv;
		public long TotalByteSend;
		/// <summary>
		/// Blocks written.
		/// </summary>
		public long BlockCount;
		/// <summary>
		/// Frames written.
		/// </summary>
		public long SendCount;
		public readonly ReplyQueue ClientReplyQueue = new ReplyQueue();
		public readonly AsyncStatus SendSocketAsyncStatus = new AsyncStatus();
		/// <summary>
		/// Frames, bytes and milliseconds of the last block written.
		/// </summary>
		public int LastCount;
		public int LastSize;
		public long LastElapsedTime;
	}

	/// <summary>
	/// One subscriber's connection. Send queues a frame; queued frames go out in blocks, one
	/// asynchronous write at a time, each block in a buffer of the send pool.
	/// </summary>
	public class DeliveryClient
	{
		public readonly bool IsSecure;
		public readonly Stream Stream;
		public readonly IPEndPoint RemoteEndPoint;
		public readonly DeliveryClientStatistics Statistics = new DeliveryClientStatistics();
		public readonly LargeMemoryPool ReceivePool;
		public bool LoggedIn;
		public long PacketsDequeued;

		readonly Socket m_Socket;
		readonly LargeMemoryPool m_SendPool;
		readonly Stopwatch m_BlockTime = new Stopwatch();
		bool m_Sending;
		bool m_Closed;

		public DeliveryClient(Socket socket, Stream stream, bool isSecure, LargeMemoryPool sendPool, LargeMemoryPool receivePool)
		{
			m_Socket = socket;
			Stream = stream;
			IsSecure = isSecure;
			RemoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
			m_SendPool = sendPool;
			ReceivePool = receivePool;
		}

		public void Send(byte[] frame)
		{
			ReplyQueue queue = Statistics.ClientReplyQueue;
			lock (queue)
			{
				if (m_Closed)
				{
					return;
				}
				queue.Enqueue(frame);
				// A write chain is already running and will pick this frame up, so only the caller
				// that sets m_Sending starts one.
				if (m_Sending)
				{
					return;
				}
				m_Sending = true;
			}
			BeginBlock();
		}

		void BeginBlock()
		{
			ReplyQueue queue = Statistics.ClientReplyQueue;
			byte[] buffer;
			int length = 0, count = 0;
			lock (queue)
			{
				// Clearing m_Sending here, under the same lock Send uses, ends the chain; the next
				// Send then starts a new one.
				if (queue.Count == 0 || m_Closed)
				{
					m_Sending = false;
					return;
				}
				// The buffer is sized for the first frame, so that frame always fits: one larger
				// than the pool's buffer gets a buffer of its own length. Frames are then added
				// while the next one fits whole; with 64 KB buffers and 30,000-byte frames, two go
				// in and the third waits for the next block.
				buffer = m_SendPool.Take(queue.Peek().Length);
				while (queue.Count > 0 && length + queue.Peek().Length <= buffer.Length)
				{
					byte[] frame = queue.Dequeue();
					Buffer.BlockCopy(frame, 0, buffer, length, frame.Length);
					length += frame.Length;
					count++;
				}
				PacketsDequeued += count;
			}
			AsyncStatus status = Statistics.SendSocketAsyncStatus;
			status.BytesProcessed = 0;
			status.BytesRemaining = length;
			status.AsyncStatusCompleted = false;
			m_BlockTime.Restart();
			try
			{
				status.AsyncResult = Stream.BeginWrite(buffer, 0, length, EndBlock, new object[] { buffer, length, count });
			}
			catch (Exception)
			{
				m_SendPool.Release(buffer);
				Close();
			}
		}

		void EndBlock(IAsyncResult result)
		{
			object[] state = (object[])result.AsyncState;
			byte[] buffer = (byte[])state[0];
			int length = (int)state[1];
			int count = (int)state[2];
			try
			{
				Stream.EndWrite(result);
			}
			catch (Exception)
			{
				// m_Sending stays set after a failure, but Close sets m_Closed, so later Send
				// calls return early and start no new chain.
				m_SendPool.Release(buffer);
				Close();
				return;
			}
			m_SendPool.Release(buffer);
			AsyncStatus status = Statistics.SendSocketAsyncStatus;
			status.BytesProcessed = length;
			status.BytesRemaining = 0;
			status.AsyncStatusCompleted = true;
			Statistics.TotalByteSend += length;
			Statistics.BlockCount++;
			Statistics.SendCount += count;
			Statistics.LastCount = count;
			Statistics.LastSize = length;
			Statistics.LastElapsedTime = m_BlockTime.ElapsedMilliseconds;
			// Starting the next block only from this callback keeps writes on the stream strictly
			// one after another.
			BeginBlock();
		}

		/// <summary>
		/// Only the first call closes the stream and socket; errors while closing are ignored.
		/// </summary>
		public void Close()
		{
			lock (Statistics.ClientReplyQueue)
			{
				if (m_Closed)
				{
					return;
				}
				m_Closed = true;
			}
			try
			{
				Stream.Close();
				m_Socket.Close();
			}
			catch (Exception)
			{
			}
		}
	}
}
