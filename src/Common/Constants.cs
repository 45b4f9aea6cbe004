using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace RENBEMEX.Common
{
	/// <summary>
	/// Switches and values of MISDlls\Constants.xml. ConstantsObj reads the file on first use
	/// (the UI reads it before Config.xml); Save writes every value back.
	/// </summary>
	[XmlRoot("Constants")]
	public class Constants
	{
		private static Constants s_ConstantsObj;
		private static readonly object s_Lock = new object();

		public static Constants ConstantsObj
		{
			get
			{
				lock (s_Lock)
				{
					if (s_ConstantsObj == null)
					{
						s_ConstantsObj = Load(Environment.CurrentDirectory + "\\MISDlls\\Constants.xml");
					}
					return s_ConstantsObj;
				}
			}
		}

		public bool MIS_PASSWORD_PROTECTION;
		/// <summary>
		/// SHA-256 of the password, as hex; set through SetPassword.
		/// </summary>
		public string MIS_PASSWORD_HASH = "";
		public bool Enable_IPC_Channel;
		public bool ROUNDROBIN_Enabled;
		public bool Enable_Receive_HPC_Bcast;
		public bool Version_Integrated;
		public bool Enable_WFH_SBS_API;
		public bool WFH_API_INTL;
		/// <summary>
		/// Answer to a subscribe: 1 the stored MBOMBP frame, 2 a touchline frame, 3 nothing.
		/// </summary>
		public int SEND_RESPONSE_DATA_TCP = 1;
		public bool Enable_ScripStoreLogs;
		public bool EnableLogWFH;
		public bool EnableReceivingDetails;
		public string ProductVersion = "";
		public bool ProductVersionReceived;
		public string ServerCertFile = "";
		public int TCPSSLPort;
		public bool Enable_SSL;
		public bool Enable_New_Segments;
		public bool Enable_MSMQ_Thread_Priority;

		private static Constants Load(string path)
		{
			using (FileStream stream = File.OpenRead(path))
			{
				return (Constants)new XmlSerializer(typeof(Constants)).Deserialize(stream);
			}
		}

		public void Save(string path)
		{
			using (FileStream stream = File.Create(path))
			{
				new XmlSerializer(typeof(Constants)).Serialize(stream, this);
			}
		}

		public void SetPassword(string password)
		{
			MIS_PASSWORD_HASH = Hash(password);
		}

		public bool IsPasswordValid(string password)
		{
			return MIS_PASSWORD_HASH.Length > 0 && MIS_PASSWORD_HASH == Hash(password);
		}

		private static string Hash(string text)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
			}
		}
	}
}
