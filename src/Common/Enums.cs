namespace RENBEMEX.Common
{
	/// <summary>
	/// Role the server starts in, read from Config.xml.
	/// </summary>
	public enum StartUpMode
	{
		MIS,
		SBS,
		MISHPC,
		WFH,
		FEED_HANDLER
	}

	/// <summary>
	/// How market data is handed to subscribers: TCP only, UDP broadcast only, or both.
	/// </summary>
	public enum FeedHandlerType
	{
		TCP,
		UDP,
		TCPUDP,
		Reliable
	}

	/// <summary>
	/// Market segment id carried in every frame header. Values are distinct and never 0, so 0
	/// stays free for "unknown segment".
	/// </summary>
	public enum MarketSegmentIds
	{
		NSE_EQ = 1,
		NSE_FO = 2,
		BSE_EQ = 3,
		BSE_FO = 4,
		MCX_FUT = 5,
		MCX_SPOT = 6,
		NCDEX_FUT = 7,
		NCDEX_SPOT = 8,
		NSEL_SPOT = 9,
		NSEL_FO = 10,
		MCX_SX_FUT = 11,
		MCX_SX_SPOT = 12,
		MSEI_SPOT = 13,
		MCX_SX_EQ = 14,
		MCX_SX_FO = 15,
		DSE_SPOT = 16,
		DSE_EQ = 17,
		DSE_FO = 18,
		NMCE_FUT = 19,
		NMCE_SPOT = 20,
		NSECDS_FO = 21,
		NSECDS_SPOT = 22,
		UCX_FO = 23,
		UCX_SPOT = 24,
		DGCX_FO = 25,
		DGCX_SPOT = 26,
		SMX_FO = 27,
		SMX_SPOT = 28,
		BFX_FO = 29,
		BFX_SPOT = 30,
		ADX_BA = 31,
		DFM_EQ = 32,
		ADX_EQ = 33,
		ACE_FUT = 34,
		ACE_SPOT = 35,
		OFS = 36,
		NSE_EQ_FIM = 37,
		MCX_SX_EQ_FIM = 38,
		BSE_MF_CURRENCY = 39,
		BSE_MF_UNDERLYING = 40
	}
}
