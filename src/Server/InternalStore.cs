using System.Collections.Generic;
using System.Threading;
using RENBEMEX.Common;

namespace RENBEMEX.ODIN.MISServer.Left.Storage
{
	/// <summary>
	/// Frames received, counted by the exchange of their segment and by their message code.
	/// </summary>
	public class PacketsInfo
	{
		public long CountBSEEQ, CountBSEDerv, CountBSECurrency, CountBSECurrencyUnderLying;
		public long CountNSEEQ, CountNSEDerv, CountMCXCom, CountNCDEX, CountNSELSpot, CountMCXSX, CountNSX, CountUCXCom;
		public long CountMSEEQ, CountMSEDerv, CountDSEEq, CountNMCEFUT, CountDGCXCom, CountBFXCom, CountSMXCom, CountGBOT;
		public long CountDFM_EQ, CountADX_EQ, CountACE_FUT, CountACE_SPOT, CountMISC_PRIMARY, CountNSE_EQ_DEBT, CountMCXSX_EQ_FIM;
		public long MBOMBP, DPR, BhavCopy, News, Others, UnKnown;

		public void Count(MarketPacket packet)
		{
			// Several segments share a counter: MCX_FUT and MCX_SPOT both add to CountMCXCom, and
			// ADX_BA adds to CountGBOT. A segment not listed adds to no segment counter.
			switch ((MarketSegmentIds)packet.MarketSegmentId)
			{
				case MarketSegmentIds.BSE_EQ: CountBSEEQ++; break;
				case MarketSegmentIds.BSE_FO: CountBSEDerv++; break;
				case MarketSegmentIds.BSE_MF_CURRENCY: CountBSECurrency++; break;
				case MarketSegmentIds.BSE_MF_UNDERLYING: CountBSECurrencyUnderLying++; break;
				case MarketSegmentIds.NSE_EQ: CountNSEEQ++; break;
				case MarketSegmentIds.NSE_FO: CountNSEDerv++; break;
				case MarketSegmentIds.MCX_FUT: case MarketSegmentIds.MCX_SPOT: CountMCXCom++; break;
				case MarketSegmentIds.NCDEX_FUT: case MarketSegmentIds.NCDEX_SPOT: CountNCDEX++; break;
				case MarketSegmentIds.NSEL_SPOT: case MarketSegmentIds.NSEL_FO: CountNSELSpot++; break;
				case MarketSegmentIds.MCX_SX_FUT: case MarketSegmentIds.MCX_SX_SPOT: CountMCXSX++; break;
				case MarketSegmentIds.NSECDS_FO: case MarketSegmentIds.NSECDS_SPOT: CountNSX++; break;
				case MarketSegmentIds.UCX_FO: case MarketSegmentIds.UCX_SPOT: CountUCXCom++; break;
				case MarketSegmentIds.MCX_SX_EQ: case MarketSegmentIds.MSEI_SPOT: CountMSEEQ++; break;
				case MarketSegmentIds.MCX_SX_FO: CountMSEDerv++; break;
				case MarketSegmentIds.DSE_EQ: case MarketSegmentIds.DSE_SPOT: case MarketSegmentIds.DSE_FO: CountDSEEq++; break;
				case MarketSegmentIds.NMCE_FUT: case MarketSegmentIds.NMCE_SPOT: CountNMCEFUT++; break;
				case MarketSegmentIds.DGCX_FO: case MarketSegmentIds.DGCX_SPOT: CountDGCXCom++; break;
				case MarketSegmentIds.BFX_FO: case MarketSegmentIds.BFX_SPOT: CountBFXCom++; break;
				case MarketSegmentIds.SMX_FO: case MarketSegmentIds.SMX_SPOT: CountSMXCom++; break;
				case MarketSegmentIds.ADX_BA: CountGBOT++; break;
				case MarketSegmentIds.DFM_EQ: CountDFM_EQ++; break;
				case MarketSegmentIds.ADX_EQ: CountADX_EQ++; break;
				case MarketSegmentIds.ACE_FUT: CountACE_FUT++; break;
				case MarketSegmentIds.ACE_SPOT: CountACE_SPOT++; break;
				case MarketSegmentIds.OFS: CountMISC_PRIMARY++; break;
				case MarketSegmentIds.NSE_EQ_FIM: CountNSE_EQ_DEBT++; break;
				case MarketSegmentIds.MCX_SX_EQ_FIM: CountMCXSX_EQ_FIM++; break;
			}
			// Indices count as Others and ProductVersion is counted nowhere. Any other code counts
			// as UnKnown.
			switch (packet.MessageCode)
			{
				case MarketPacket.MBOMBP: MBOMBP++; break;
				case MarketPacket.DPR: DPR++; break;
				case MarketPacket.BhavCopy: BhavCopy++; break;
				case MarketPacket.News: News++; break;
				case MarketPacket.Indices: Others++; break;
				case MarketPacket.ProductVersion: break;
				default: UnKnown++; break;
			}
		}

		public override string ToString()
		{
			// Only message-code counts appear; the segment counters are left out.
			return "MBOMBP : " + MBOMBP + ", DPR : " + DPR + ", BhavCopy : " + BhavCopy + ", News : " + News
				+ ", Others : " + Others + ", UnKnown : " + UnKnown;
		}
	}

	/// <summary>
	/// The server's stores and counters. Receive counts each frame and keeps codes 1-5 in
	/// their store.
	/// </summary>
	public class InternalStore
	{
		readonly List<Store> m_Stores = new List<Store>();
		long m_PacketsRecd;

		public readonly PacketsInfo Packets = new PacketsInfo();

		public InternalStore()
		{
			// These names must match the names Receive looks up. List.Find gives null for an
			// unknown name, and calling Update on that null would throw.
			m_Stores.Add(new ScripStore("MBOMBPStore"));
			m_Stores.Add(new ScripStore("DPRStore"));
			m_Stores.Add(new ScripStore("BhavCopyStore"));
			m_Stores.Add(new NewsStore("NewsStore"));
			m_Stores.Add(new BCastIndicesStore("BCastIndicesStore"));
		}

		public long PacketsRecd
		{
			get { return Interlocked.Read(ref m_PacketsRecd); }
		}

		public Store GetStore(string name)
		{
			return m_Stores.Find(s => s.Name == name);
		}

		public Store[] GetStores()
		{
			return m_Stores.ToArray();
		}

		/// <summary>
		/// True when the frame is market data (codes 1-5) to be handed on to subscribers.
		/// </summary>
		public bool Receive(MarketPacket packet)
		{
			// Counted first, so PacketsRecd includes every frame, including version frames and
			// unknown codes.
			Interlocked.Increment(ref m_PacketsRecd);
			Packets.Count(packet);
			if (Constants.ConstantsObj.EnableReceivingDetails)
			{
				Notifier.Notify("Recv Segment : " + packet.MarketSegmentId + " Code : " + packet.MessageCode + " Token : " + packet.Token + " Length : " + packet.Data.Length);
			}
			switch (packet.MessageCode)
			{
				case MarketPacket.MBOMBP: GetStore("MBOMBPStore").Update(packet); return true;
				case MarketPacket.DPR: GetStore("DPRStore").Update(packet); return true;
				case MarketPacket.BhavCopy: GetStore("BhavCopyStore").Update(packet); return true;
				case MarketPacket.News: GetStore("NewsStore").Update(packet); return true;
				case MarketPacket.Indices: GetStore("BCastIndicesStore").Update(packet); return true;
				// Version frames only update Constants and are not handed on.
				case MarketPacket.ProductVersion:
					Constants.ConstantsObj.ProductVersion = packet.PayloadText;
					Constants.ConstantsObj.ProductVersionReceived = true;
					return false;
			}
			// Other codes are counted but neither stored nor handed on.
			return false;
		}
	}
}
