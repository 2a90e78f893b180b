// Stands in for the host's SDK: the device-picker panel base with its named controls. Not part
// of the plug-in; written from what it calls.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ComSystem.BaseClasses.EditDriver
{
	/// <summary>A device type combo, an address box and a separator button.</summary>
	public class DeviceControl : DriverControl
	{
		/// <summary>Type code -> the combo text of that type; filled by the driver's panel.</summary>
		protected Hashtable m_Tbl;
		private readonly Button m_BtnSep;

		public DeviceControl()
		{
			Controls.Add(new ComboBox { Name = "ComboDeviceType", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(8, 8), Width = 80 });
			TextBox address = new TextBox { Name = "EditAddress", Location = new Point(96, 8), Width = 120 };
			Controls.Add(address);
			m_BtnSep = new Button { Name = "BtnSep", Location = new Point(224, 7), Size = new Size(32, 23) };
			m_BtnSep.Click += delegate { address.AppendText(m_BtnSep.Text); };
			Controls.Add(m_BtnSep);
		}

		protected void SetSeparator(string text)
		{
			m_BtnSep.Text = text;
		}
	}
}
