using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RENBEMEX.Common;

namespace RENBEMEX.ODIN.MISServer.Left.Storage
{
	/// <summary>
	/// Identifies an instrument: market segment and token.
	/// </summary>
	public class TheKey
	{
		public readonly short MarketSegmentId;
		public readonly int Token;

		public TheKey(short marketSegmentId, int token)
		{
			MarketSegmentId = marketSegmentId;
			Token = token;
		}

		public override bool Equals(object obj)
		{
			TheKey other = obj as TheKey;
			return other != null && other.MarketSegmentId == MarketSegmentId && other.Token == Token;
		}

		public override int GetHashCode()
		{
			// The segment goes in the top byte and the token is XORed in. Segment 1, token 1001:
			// (1 << 24) ^ 1001 = 16778217. Tokens of 2^24 or more reach the segment bits, which
			// costs only collisions, since Equals compares both fields.
			return (MarketSegmentId << 24) ^ Token;
		}

		public override string ToString()
		{
			// A segment with no MarketSegmentIds name prints as its number.
			return (MarketSegmentIds)MarketSegmentId + " : " + Token;
		}
	}

	/// <summary>
	/// One stored frame; GetData gives its bytes as received.
	/// </summary>
	public class StoreItem
	{
		protected MarketPacket m_Packet;

		public StoreItem(MarketPacket packet)
		{
			m_Packet = packet;
		}

		public virtual TheKey Key { get { return m_Packet.Key; } }
		public int MarketSegmentID { get { return m_Packet.MarketSegmentId; } }
		public int TimeStamp { get { return m_Packet.TimeStamp; } }

		public byte[] GetData()
		{
			return m_Packet.Data;
		}

		public override string ToString()
		{
			return Key + " @ " + TimeStamp;
		}
	}

	public class ScripStoreItem : StoreItem
	{
		public ScripStoreItem(MarketPacket packet) : base(packet) { }

		public int Token { get { return m_Packet.Token; } }
	}

	public class NewsStoreItem : StoreItem
	{
		readonly TheKey m_Key;

		public NewsStoreItem(MarketPacket packet, int sequence) : base(packet)
		{
			// The sequence takes the token's place, so news items of one segment never replace
			// each other.
			m_Key = new TheKey(packet.MarketSegmentId, sequence);
		}

		/// <summary>
		/// News items are kept in arrival order; the key's token is that order.
		/// </summary>
		public override TheKey Key { get { return m_Key; } }
	}

	public class BCastIndicesStoreItem : StoreItem
	{
		public BCastIndicesStoreItem(MarketPacket packet) : base(packet) { }
	}

	public abstract class Store
	{
		public readonly string Name;

		protected Store(string name)
		{
			Name = name;
		}

		public abstract int Count { get; }
		public abstract StoreItem[] GetAllData();
		public abstract void Update(MarketPacket packet);
	}

	/// <summary>
	/// Latest frame of each key, replaced by every newer one.
	/// </summary>
	public abstract class KeyedStore : Store
	{
		protected readonly Dictionary<TheKey, StoreItem> m_Items = new Dictionary<TheKey, StoreItem>();

		public KeyedStore(string name) : base(name) { }

		public override int Count
		{
			get { lock (m_Items) return m_Items.Count; }
		}

		public override StoreItem[] GetAllData()
		{
			// Returns a copy, so callers may walk it while updates go on. Dictionary order is not
			// arrival order.
			lock (m_Items) return m_Items.Values.ToArray();
		}

		public StoreItem Get(TheKey key)
		{
			StoreItem item;
			// Null when the key was never stored.
			lock (m_Items) return m_Items.TryGetValue(key, out item) ? item : null;
		}

		public override void Update(MarketPacket packet)
		{
			// Replaces any earlier item with the same key. The item is built inside the lock.
			lock (m_Items) m_Items[packet.Key] = NewItem(packet);
		}

		protected abstract StoreItem NewItem(MarketPacket packet);
	}

	public class ScripStore : KeyedStore
	{
		/// <summary>
		/// Static, so one total is shared by all three ScripStores.
		/// </summary>
		static int s_SubscriptionCount;

		public ScripStore(string name) : base(name) { }

		/// <summary>
		/// Tokens subscribed, summed over all subscribers.
		/// </summary>
		public static int GetSubscriptionCount()
		{
			return s_SubscriptionCount;
		}

		public static void AddSubscriptions(int count)
		{
			// A negative count lowers the total.
			Interlocked.Add(ref s_SubscriptionCount, count);
		}

		public override void Update(MarketPacket packet)
		{
			// The store holds the frame before the log line is written.
			base.Update(packet);
			if (Constants.ConstantsObj.Enable_ScripStoreLogs)
			{
				Notifier.Notify(Name + " updated " + packet.Key);
			}
		}

		protected override StoreItem NewItem(MarketPacket packet)
		{
			return new ScripStoreItem(packet);
		}
	}

	public class BCastIndicesStore : KeyedStore
	{
		public BCastIndicesStore(string name) : base(name) { }

		protected override StoreItem NewItem(MarketPacket packet)
		{
			return new BCastIndicesStoreItem(packet);
		}
	}

	/// <summary>
	/// Every news frame, in arrival order.
	/// </summary>
	public class NewsStore : Store
	{
		readonly List<StoreItem> m_Items = new List<StoreItem>();

		public NewsStore(string name) : base(name) { }

		public override int Count
		{
			get { lock (m_Items) return m_Items.Count; }
		}

		public override StoreItem[] GetAllData()
		{
			lock (m_Items) return m_Items.ToArray();
		}

		public override void Update(MarketPacket packet)
		{
			// Count + 1 is read under the same lock as the Add, so sequences run 1, 2, 3 with no
			// gaps or repeats. The third news frame gets token 3 whatever its segment.
			lock (m_Items) m_Items.Add(new NewsStoreItem(packet, m_Items.Count + 1));
		}
	}
}
