// Stands in for the host's SDK: the driver settings and device-address conversion that the
// screen editor hands to a plug-in. Not part of the plug-in; written from what it calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace ComSystem.BaseClasses
{
	/// <summary>
	/// One driver's settings, starting from the defaults, and its device names and type codes.
	/// </summary>
	public class DriverAPI
	{
		public static readonly Hashtable Defaults = new Hashtable
		{
			{ "[sio],siotype", "1" }, { "[sio],speed", "0192" }, { "[sio],length", "2" },
			{ "[sio],parity", "2" }, { "[sio],stop", "1" }, { "[sio],flow", "1" },
			{ "[sio],timeout", "3" }, { "[sio],retry", "2" }, { "[sio],txwait", "0" },
			{ "[node],model", "0" }, { "[node],StaNo", "1" }, { "YAS_MEMS_GL_SC", "1" }, { "dev,model", "0" },
		};

		// Type codes below 128 are word devices.
		private static readonly Dictionary<string, int> Model0Devices = new Dictionary<string, int>
		{
			{ "GMW", 0 }, { "GIW", 1 }, { "GMB", 128 }, { "GIB", 129 }, { "EGMB", 144 }, { "EGIB", 145 },
		};
		private static readonly Dictionary<string, int> OtherDevices = new Dictionary<string, int>
		{
			{ "4", 0 }, { "3", 1 }, { "R", 2 }, { "7", 3 }, { "A", 4 }, { "0", 128 }, { "1", 129 },
			{ "D", 130 }, { "X", 131 }, { "Y", 132 }, { "M", 133 }, { "P", 134 }, { "Q", 135 },
		};

		private readonly Hashtable m_Values = (Hashtable)Defaults.Clone();

		/// <summary>A setting; null for an unknown key.</summary>
		public object this[string key]
		{
			get { return m_Values[key]; }
			set { m_Values[key] = value; }
		}

		public ICollection Keys
		{
			get { return m_Values.Keys; }
		}

		private static Dictionary<string, int> Devices(ushort model)
		{
			return model == 0 ? Model0Devices : OtherDevices;
		}

		/// <summary>
		/// Parses name + number (+ "." + bit for a word device read as a bit) into 5 bytes:
		/// number and type code little-endian, then the bit. 0 on success.
		/// </summary>
		public uint StringToDeviceItem(ushort model, string text, ref byte[] address, bool bit)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 1;
			}
			Dictionary<string, int> devices = Devices(model);
			string name = null;
			foreach (string candidate in devices.Keys)
			{
				if (text.StartsWith(candidate, StringComparison.Ordinal) && (name == null || candidate.Length > name.Length))
				{
					name = candidate;
				}
			}
			if (name == null)
			{
				return 1;
			}
			int code = devices[name];
			bool needBit = bit && code < 128;
			string[] parts = text.Substring(name.Length).Split('.');
			ushort number;
			byte bitNo = 0;
			if (parts.Length != (needBit ? 2 : 1)
				|| !ushort.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out number)
				|| (needBit && (!byte.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out bitNo) || bitNo > 15)))
			{
				return 1;
			}
			address = new byte[] { (byte)number, (byte)(number >> 8), (byte)code, (byte)(code >> 8), bitNo };
			return 0;
		}

		/// <summary>The inverse: name + number in 5 digits (+ "." + bit). 0 on success.</summary>
		public uint DeviceItemToString(ushort model, byte[] address, ref string text, bool bit)
		{
			if (address == null || address.Length < 5)
			{
				return 1;
			}
			int code = address[2] | (address[3] << 8);
			foreach (KeyValuePair<string, int> device in Devices(model))
			{
				if (device.Value == code)
				{
					text = device.Key + (address[0] | (address[1] << 8)).ToString("D5", CultureInfo.InvariantCulture);
					if (bit && code < 128)
					{
						text += "." + address[4].ToString(CultureInfo.InvariantCulture);
					}
					return 0;
				}
			}
			return 1;
		}

		/// <summary>Number 0 of the first word (groups 0 and 2) or bit (group 1) device.</summary>
		public uint GetDefaultAddress(ushort model, byte group, ref byte[] address)
		{
			if (group > 2)
			{
				return 1;
			}
			address = new byte[] { 0, 0, (byte)(group == 1 ? 128 : 0), 0, 0 };
			return 0;
		}
	}
}
