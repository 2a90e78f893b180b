// Stands in for the host's SDK: the driver entry point that the screen editor loads. Not part of
// the plug-in; written from what it calls.
using System.Collections.Generic;

namespace ComSystem.BaseClasses.EditDriver
{
	/// <summary>The driver as the host sees it; one settings object per driver id.</summary>
	public class DriverProperty
	{
		private readonly Dictionary<uint, ComSystem.BaseClasses.DriverAPI> m_Apis = new Dictionary<uint, ComSystem.BaseClasses.DriverAPI>();

		public ComSystem.BaseClasses.DriverAPI DriverAPIs(uint DriverID)
		{
			ComSystem.BaseClasses.DriverAPI api;
			if (!m_Apis.TryGetValue(DriverID, out api))
			{
				api = m_Apis[DriverID] = new ComSystem.BaseClasses.DriverAPI();
			}
			return api;
		}

		public virtual IDriverControl NewGUI(uint DriverID, string Group)
		{
			return null;
		}

		/// <summary>The setting Key as a number, 0 when it has none.</summary>
		public virtual uint InQuiry(uint DriverID, string Key)
		{
			uint value;
			object setting = DriverAPIs(DriverID)[Key];
			return setting != null && uint.TryParse(setting.ToString(), out value) ? value : 0;
		}

		public virtual object GetPropertySummary(uint DriverID, string strKey)
		{
			return null;
		}

		public virtual object GetPropertyName(uint DriverID)
		{
			return null;
		}

		public virtual object GetPropertyMakerName(uint DriverID)
		{
			return null;
		}
	}
}
