/*
 * Keeps one SubscriberQueue per TCP connection and routes market data to them. The delivery server
 * runs Serve on each connection's thread. Serve registers the subscriber under a new id, reads
 * request frames and lets HandleRequests act on them; on disconnect it removes the subscriber and
 * takes its subscriptions off ScripStore's count. Distribute walks a snapshot of the subscribers
 * and sends to those whose state and keys match. Login must come before any other request is acted
 * on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using RENBEMEX.Common;
using RENBEMEX.MIS.DeliveryAgent;
using RENBEMEX.ODIN.MISServer.Left.Storage;

namespace RENBEMEX.MIS.Distributor
{
	/// <summary>
	/// One TCP subscriber: who it is, what it subscribed, and its connection.
	/// </summary>
	public class SubscriberQueue
	{
		public bool isDisposed;
		public readonly int SubscriberId;
		public string DealerId;
		public readonly DeliveryClient DeliveryClient;
		public bool UDPAlive;
		/// <summary>
		/// Frames queued for this subscriber in all.
		/// </summary>
		public long RecordCount;
		/// <summary>
		/// Requests read and not handled yet.
		/// </summary>
		public readonly Queue<MarketPacket> RequestQueue = new Queue<MarketPacket>();
		public long PacketsRecv;
		/// <summary>
		/// The set makes repeated subscriptions to one key count once; Subscribe returns false for
		/// a repeat.
		/// </summary>
		readonly HashSet<TheKey> m_Subscriptions = new HashSet<TheKey>();

		public SubscriberQueue(int subscriberId, DeliveryClient deliveryClient)
		{
			SubscriberId = subscriberId;
			DeliveryClient = deliveryClient;
		}

		public IPAddress RemoteAddress { get { return DeliveryClient.RemoteEndPoint.Address; } }
		public int RemotePort { get { return DeliveryClient.RemoteEndPoint.Port; } }
		public DeliveryClientStatistics ClientStatistics { get { return DeliveryClient.Statistics; } }
		public long PacketsDequeued { get { return DeliveryClient.PacketsDequeued; } }

		public ArrayList SubscriptionList
		{
			get { lock (m_Subscriptions) return new ArrayList(m_Subscriptions.ToArray()); }
		}

		/// <summary>
		/// Frames waiting to be sent.
		/// </summary>
		public int Count()
		{
			return DeliveryClient.Statistics.ClientReplyQueue.Count;
		}

		public bool Subscribe(TheKey key)
		{
			lock (m_Subscriptions) return m_Subscriptions.Add(key);
		}

		public bool IsSubscribed(TheKey key)
		{
			lock (m_Subscriptions) return m_Subscriptions.Contains(key);
		}

		public void Send(byte[] frame)
		{
			// RecordCount also counts frames handed over after the connection closed, which
			// DeliveryClient.Send drops.
			Interlocked.Increment(ref RecordCount);
			DeliveryClient.Send(frame);
		}

		/// <summary>
		/// Marks the subscriber gone and drops its subscriptions; returns how many it had.
		/// </summary>
		public int Dispose()
		{
			isDisposed = true;
			lock (m_Subscriptions)
			{
				int count = m_Subscriptions.Count;
				m_Subscriptions.Clear();
				return count;
			}
		}
	}
}

namespace RENBEMEX.MIS.Distributor.FeedHandler
{
	/// <summary>
	/// Serves TCP subscribers: Login, Subscribe (answered as SEND_RESPONSE_DATA_TCP picks) and
	/// UDPAlive requests, and market data of the keys each one subscribed.
	/// </summary>
	public class TCPFeedHandler
	{
		/// <summary>
		/// Payload bytes a touchline answer keeps of the stored MBOMBP frame.
		/// </summary>
		public const int TouchlineSize = 16;

		public readonly TCPDeliveryServer DeliveryServer;
		readonly InternalStore m_Store;
		readonly Dictionary<int, SubscriberQueue> m_Subscribers = new Dictionary<int, SubscriberQueue>();
		int m_LastSubscriberId;
		int m_NonSSLPendingCount;

		public TCPFeedHandler(DistributionConfiguration config, InternalStore store)
		{
			m_Store = store;
			DeliveryServer = new TCPDeliveryServer(config.TCPLocalIp, config.TCPLocalPort, config.TCPMaxAllowedSubscribers, Serve);
		}

		/// <summary>
		/// Plain connections not logged in yet.
		/// </summary>
		public int NonSSLPendingCount
		{
			get { return m_NonSSLPendingCount; }
		}

		public void Start()
		{
			Constants constants = Constants.ConstantsObj;
			DeliveryServer.Start(constants.Enable_SSL ? constants.TCPSSLPort : 0, constants.ServerCertFile);
		}

		public void Stop()
		{
			DeliveryServer.Stop();
		}

		public SubscriberQueue[] GetSubscriberList()
		{
			lock (m_Subscribers) return m_Subscribers.Values.ToArray();
		}

		public SubscriberQueue GetSubscriber(int subscriberId)
		{
			SubscriberQueue subscriber;
			lock (m_Subscribers) return m_Subscribers.TryGetValue(subscriberId, out subscriber) ? subscriber : null;
		}

		/// <summary>
		/// The subscriber's keys, or null when it is unknown. connectToGateway tells whether it
		/// takes its data from the UDP broadcast.
		/// </summary>
		public ArrayList GetSubscriptionList(int subscriberId, ref bool connectToGateway)
		{
			SubscriberQueue subscriber = GetSubscriber(subscriberId);
			if (subscriber == null)
			{
				return null;
			}
			connectToGateway = subscriber.UDPAlive;
			return subscriber.SubscriptionList;
		}

		/// <summary>
		/// Market data (codes 1-5) to each logged-in subscriber that is not on UDP and has
		/// subscribed to the frame's key.
		/// </summary>
		public void Distribute(MarketPacket packet)
		{
			TheKey key = packet.Key;
			foreach (SubscriberQueue subscriber in GetSubscriberList())
			{
				// UDPAlive subscribers take their data from the broadcast, so TCP skips them;
				// isDisposed stops sends to a subscriber whose connection is ending but is still
				// in the snapshot.
				if (!subscriber.isDisposed && subscriber.DeliveryClient.LoggedIn && !subscriber.UDPAlive && subscriber.IsSubscribed(key))
				{
					subscriber.Send(packet.Data);
				}
			}
		}

		/// <summary>
		/// Runs on the connection's thread until the subscriber goes away.
		/// </summary>
		void Serve(DeliveryClient client)
		{
			// Interlocked gives each connection a distinct id even when several connect at once;
			// ids start at 1.
			SubscriberQueue subscriber = new SubscriberQueue(Interlocked.Increment(ref m_LastSubscriberId), client);
			lock (m_Subscribers) m_Subscribers.Add(subscriber.SubscriberId, subscriber);
			if (!client.IsSecure)
			{
				Interlocked.Increment(ref m_NonSSLPendingCount);
			}
			try
			{
				MarketPacket request;
				// A null from Read ends the loop as a disconnect; an exception from Read also
				// leaves through the finally block.
				while ((request = MarketPacket.Read(client.Stream, client.ReceivePool)) != null)
				{
					subscriber.PacketsRecv++;
					subscriber.ClientStatistics.TotalByteRecv += request.Data.Length;
					lock (subscriber.RequestQueue) subscriber.RequestQueue.Enqueue(request);
					if (!HandleRequests(subscriber))
					{
						break;
					}
				}
			}
			finally
			{
				// A plain connection that never logged in is still on the pending count, so it
				// comes off here; Login already took off one that logged in.
				if (!client.IsSecure && !client.LoggedIn)
				{
					Interlocked.Decrement(ref m_NonSSLPendingCount);
				}
				// Dispose returns the number of distinct keys dropped, and the store's total falls
				// by that much, matching the +1 Subscribe gives per new key.
				ScripStore.AddSubscriptions(-subscriber.Dispose());
				lock (m_Subscribers) m_Subscribers.Remove(subscriber.SubscriberId);
				Log("Subscriber " + subscriber.SubscriberId + " [" + subscriber.DealerId + "] disconnected");
			}
		}

		/// <summary>
		/// False when the connection is to be closed.
		/// </summary>
		bool HandleRequests(SubscriberQueue subscriber)
		{
			while (true)
			{
				MarketPacket request;
				// The lock is held only to dequeue, so logins, store lookups and sends run without
				// it.
				lock (subscriber.RequestQueue)
				{
					if (subscriber.RequestQueue.Count == 0)
					{
						return true;
					}
					request = subscriber.RequestQueue.Dequeue();
				}
				if (request.MessageCode == MarketPacket.Login)
				{
					if (!Login(subscriber, request.PayloadText))
					{
						return false;
					}
				}
				else if (!subscriber.DeliveryClient.LoggedIn)
				{
					Log("Subscriber " + subscriber.SubscriberId + " request " + request.MessageCode + " before login ignored");
				}
				else if (request.MessageCode == MarketPacket.Subscribe)
				{
					Subscribe(subscriber, request.Key);
				}
				else if (request.MessageCode == MarketPacket.UDPAlive)
				{
					subscriber.UDPAlive = true;
					Log("Subscriber " + subscriber.SubscriberId + " [" + subscriber.DealerId + "] UDPAlive");
				}
				else
				{
					Log("Subscriber " + subscriber.SubscriberId + " unknown request " + request.MessageCode);
				}
			}
		}

		bool Login(SubscriberQueue subscriber, string text)
		{
			// The payload is the dealer id, then optionally '|' and the password; splitting into
			// at most two parts keeps further '|' in the password, so "D01|a|b" gives dealer D01
			// and password "a|b".
			string[] parts = text.Split(new char[] { '|' }, 2);
			string dealerId = parts[0].Trim();
			// The password check runs on every Login, even from a client already logged in, and a
			// refusal closes the connection.
			if (Constants.ConstantsObj.MIS_PASSWORD_PROTECTION && (parts.Length < 2 || !Constants.ConstantsObj.IsPasswordValid(parts[1])))
			{
				Notifier.Notify("Login of dealer " + dealerId + " from " + subscriber.RemoteAddress + " refused : wrong password");
				return false;
			}
			// A repeated login keeps the first dealer id and leaves the counters alone.
			if (subscriber.DeliveryClient.LoggedIn)
			{
				return true;
			}
			subscriber.DealerId = dealerId;
			if (!subscriber.DeliveryClient.IsSecure)
			{
				Interlocked.Decrement(ref m_NonSSLPendingCount);
			}
			DeliveryServer.LoggedIn(subscriber.DeliveryClient);
			Log("Subscriber " + subscriber.SubscriberId + " [" + dealerId + "] logged in from " + subscriber.RemoteAddress + ":" + subscriber.RemotePort);
			return true;
		}

		void Subscribe(SubscriberQueue subscriber, TheKey key)
		{
			if (subscriber.Subscribe(key))
			{
				ScripStore.AddSubscriptions(1);
			}
			Log("Subscriber " + subscriber.SubscriberId + " [" + subscriber.DealerId + "] subscribed " + key);
			StoreItem stored = ((ScripStore)m_Store.GetStore("MBOMBPStore")).Get(key);
			// With no stored frame yet, nothing is sent now; the subscription still stands and
			// live frames reach it through Distribute.
			if (stored == null)
			{
				return;
			}
			byte[] frame = stored.GetData();
			switch (Constants.ConstantsObj.SEND_RESPONSE_DATA_TCP)
			{
				case 1:
					subscriber.Send(frame);
					break;
				case 2:
					MarketPacket packet = new MarketPacket(frame);
					// The payload is the first TouchlineSize bytes after the header, or fewer for
					// a short frame. A frame of HeaderSize + 40 bytes gives 16, and one of
					// HeaderSize + 10 gives 10. The stored frame's segment, token and timestamp
					// are reused under the Touchline code.
					byte[] payload = new byte[Math.Min(TouchlineSize, frame.Length - MarketPacket.HeaderSize)];
					Buffer.BlockCopy(frame, MarketPacket.HeaderSize, payload, 0, payload.Length);
					subscriber.Send(MarketPacket.Build(packet.MarketSegmentId, MarketPacket.Touchline, packet.Token, packet.TimeStamp, payload));
					break;
			}
		}

		static void Log(string text)
		{
			// These connection logs appear only with EnableLogWFH set; refused logins go straight
			// to Notifier.
			if (Constants.ConstantsObj.EnableLogWFH)
			{
				Notifier.Notify(text);
			}
		}
	}
}
