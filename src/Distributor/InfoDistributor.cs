using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using RENBEMEX.Common;
using RENBEMEX.MIS.Distributor.FeedHandler;
using RENBEMEX.ODIN.MISServer.Left.Storage;

namespace RENBEMEX.MIS.Distributor
{
	/// <summary>
	/// Hands market data to the TCP subscribers and, for UDP, TCPUDP and Reliable, to the UDP
	/// broadcast, where a segment with step count N above 0 goes out every Nth packet. The round
	/// robin re-sends the MBOMBP store on the broadcast.
	/// </summary>
	public class InfoDistributor
	{
		/// <summary>
		/// Segment id -> step count, filled from the settings when the distributor is made.
		/// </summary>
		public static Dictionary<int, short> StepBroadcastIndexSettings = new Dictionary<int, short>();
		public static readonly object _MutexStepBroadcast = new object();

		/// <summary>
		/// Live packets pause the round robin for this long, unless market events are overridden.
		/// </summary>
		const int LivePause = 1000;

		public readonly DistributionConfiguration Config;
		public readonly TCPFeedHandler InteractiveFeedHandler;
		public readonly UDPFeedHandler BroadcastFeedHandler;

		readonly InternalStore m_Store;
		readonly Dictionary<int, long> m_StepCounters = new Dictionary<int, long>();
		readonly Stopwatch m_SinceLive = Stopwatch.StartNew();
		volatile bool m_RoundRobin;
		volatile bool m_OverrideMarketEvents;

		public InfoDistributor(DistributionConfiguration config, InternalStore store)
		{
			Config = config;
			m_Store = store;
			InteractiveFeedHandler = new TCPFeedHandler(config, store);
			if (config.DistributorType != FeedHandlerType.TCP)
			{
				BroadcastFeedHandler = new UDPFeedHandler(config);
			}
			lock (_MutexStepBroadcast)
			{
				StepBroadcastIndexSettings.Clear();
				foreach (StepBroadcastSetting setting in config.StepBroadcastSettings)
				{
					StepBroadcastIndexSettings[setting.SegmentId] = setting.StepCount;
				}
			}
		}

		public void Start()
		{
			if (BroadcastFeedHandler != null)
			{
				BroadcastFeedHandler.Start();
			}
			InteractiveFeedHandler.Start();
		}

		public void Stop()
		{
			m_RoundRobin = false;
			InteractiveFeedHandler.Stop();
			if (BroadcastFeedHandler != null)
			{
				BroadcastFeedHandler.Stop();
			}
		}

		public void Distribute(MarketPacket packet)
		{
			lock (m_SinceLive) m_SinceLive.Restart();
			InteractiveFeedHandler.Distribute(packet);
			if (BroadcastFeedHandler != null && StepAllows(packet.MarketSegmentId))
			{
				BroadcastFeedHandler.Distribute(packet);
			}
		}

		/// <summary>
		/// With step count N above 0, the 1st, N+1th, 2N+1th... packet of the segment passes.
		/// </summary>
		bool StepAllows(int marketSegmentId)
		{
			lock (_MutexStepBroadcast)
			{
				short step;
				if (!StepBroadcastIndexSettings.TryGetValue(marketSegmentId, out step) || step <= 0)
				{
					return true;
				}
				long counter;
				m_StepCounters.TryGetValue(marketSegmentId, out counter);
				m_StepCounters[marketSegmentId] = counter + 1;
				return counter % step == 0;
			}
		}

		public void SetRoundRobinState(bool start, bool overrideMarketEvents)
		{
			m_OverrideMarketEvents = overrideMarketEvents;
			if (!start)
			{
				m_RoundRobin = false;
				Notifier.Notify("Round Robin stopped");
				return;
			}
			if (BroadcastFeedHandler == null)
			{
				Notifier.Notify("Round Robin needs a UDP broadcast");
				return;
			}
			Notifier.Notify("Round Robin started" + (overrideMarketEvents ? " (overriding market events)" : ""));
			if (m_RoundRobin)
			{
				return;
			}
			m_RoundRobin = true;
			Thread thread = new Thread(RoundRobin);
			thread.Name = "RoundRobin";
			thread.IsBackground = true;
			thread.Start();
		}

		void RoundRobin()
		{
			Store store = m_Store.GetStore("MBOMBPStore");
			while (m_RoundRobin)
			{
				StoreItem[] items = store.GetAllData();
				if (items.Length == 0)
				{
					Thread.Sleep(100);
				}
				foreach (StoreItem item in items)
				{
					while (m_RoundRobin && !m_OverrideMarketEvents && LiveRecently())
					{
						Thread.Sleep(100);
					}
					if (!m_RoundRobin)
					{
						break;
					}
					BroadcastFeedHandler.Distribute(new MarketPacket(item.GetData()));
					Thread.Sleep(10);
				}
			}
		}

		bool LiveRecently()
		{
			lock (m_SinceLive) return m_SinceLive.ElapsedMilliseconds < LivePause;
		}
	}
}
