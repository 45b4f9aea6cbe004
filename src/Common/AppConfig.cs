/*
 * Holds the server's settings as a tree of plain classes that XmlSerializer maps to and from the
 * Config element. AppConfig is the root, with receiver, recovery queue and distribution sections,
 * and these hold endpoint, queue, database, step and UDP profile leaves. ReadXML deserializes a
 * whole new AppConfig from the file and copies its top-level fields onto the instance it was
 * called on. Only then does it publish that instance and its mode through the two static fields.
 * Elements left out of the file keep the field defaults shown here, since the serializer builds
 * each object with its initializers first.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace RENBEMEX.Common
{
	/// <summary>
	/// The server's settings, read from MISDlls\Config.xml by ReadXML. The last one read is
	/// AppConfig.Instance, and its mode is AppConfig.ApplicationStartupMode.
	/// </summary>
	[XmlRoot("Config")]
	public class AppConfig
	{
		public static StartUpMode ApplicationStartupMode = StartUpMode.MIS;
		public static AppConfig Instance;

		public StartUpMode Mode = StartUpMode.MIS;
		public string ID = "";
		public string OMSVersion = "";
		public ReceiverConfiguration ReceiverConfig = new ReceiverConfiguration();
		public QueueConfiguration RecoveryConfig = new QueueConfiguration();
		public DistributionConfiguration DistributionConfig = new DistributionConfiguration();

		public void ReadXML(string path)
		{
			AppConfig read;
			using (FileStream stream = File.OpenRead(path))
			{
				read = (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(stream);
			}
			Mode = read.Mode;
			ID = read.ID;
			OMSVersion = read.OMSVersion;
			// Sections are taken over by reference, not merged, so anyone still holding the
			// previous ReceiverConfig or DistributionConfig object keeps the old values.
			ReceiverConfig = read.ReceiverConfig;
			RecoveryConfig = read.RecoveryConfig;
			DistributionConfig = read.DistributionConfig;

			// The statics are set only after every field is copied; if opening or deserializing
			// the file throws, this object's fields and both statics stay as they were.
			ApplicationStartupMode = Mode;
			Instance = this;
		}
	}

	public class ReceiverConfiguration
	{
		public EndPointConfiguration TCPConfiguration = new EndPointConfiguration();
		public QueueConfiguration MSMQConfiguration = new QueueConfiguration();
		public EndPointConfiguration OMSConfiguration = new EndPointConfiguration();
		public DatabaseConfiguration DatabaseConfiguration = new DatabaseConfiguration();
	}

	public class EndPointConfiguration
	{
		public string IPAddress = "";
		public int Port;
	}

	public class QueueConfiguration
	{
		public string Path = "";
		public string Format = "";
	}

	public class DatabaseConfiguration
	{
		public string DBServer = "";
		public string Database = "";
		public string UserId = "";
	}

	public class DistributionConfiguration
	{
		public FeedHandlerType DistributorType = FeedHandlerType.TCP;
		public string TCPLocalIp = "";
		public int TCPLocalPort;
		public bool TCPCompressData;
		public int TCPMaxAllowedSubscribers = 100;
		public bool UDPCompressData;
		/// <summary>
		/// XmlArrayItem lets the untyped ArrayList round-trip: each child element named
		/// UDPConnectionProfile is read into, and written from, a UDPConnectionProfile object.
		/// </summary>
		[XmlArrayItem("UDPConnectionProfile", typeof(UDPConnectionProfile))]
		public ArrayList UDPConnectionProfileList = new ArrayList();
		public int UDPClientQueueSize = 1000;
		public int UDPMinClientPacketWaitCount = 1;
		public int UDPMinClientQueueWaitSize = 1400;
		public int UDPMinClientTimeWaitInterval = 100;
		public string TCPIPToNotifyOMS = "";
		public int TCPPortToNotifyOMS;
		/// <summary>
		/// Step count for each segment, copied into InfoDistributor.StepBroadcastIndexSettings
		/// when the distributor is made.
		/// </summary>
		[XmlArrayItem("Segment")]
		public List<StepBroadcastSetting> StepBroadcastSettings = new List<StepBroadcastSetting>();
	}

	public class StepBroadcastSetting
	{
		[XmlAttribute] public int SegmentId;
		[XmlAttribute] public short StepCount;
	}

	/// <summary>
	/// One UDP destination. An empty SegmentId list takes every segment.
	/// </summary>
	public class UDPConnectionProfile
	{
		public int ProfileID;
		public string ProfileName = "";
		public string RemoteAddress = "";
		public int RemotePort;
		public string MulticastGroup = "";
		public string LocalAddress = "";
		public List<int> SegmentId = new List<int>();
	}
}
