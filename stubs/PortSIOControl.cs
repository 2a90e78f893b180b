// Stands in for the host's SDK: the serial-link panel base with its named controls. Not part of
// the plug-in; written from what it calls.
using System.Drawing;
using System.Windows.Forms;

namespace ComSystem.BaseClasses.EditDriver
{
	/// <summary>Rows of the serial-link settings; a driver's panel exchanges and limits them.</summary>
	public class PortSIOControl : DriverControl
	{
		private int m_Y = 4;

		public PortSIOControl()
		{
			AddRadios("Link", "rdRS232c", "RS-232C", "rdRS422_2", "RS-422 2-wire", "rdRS422_4", "RS-422 4-wire");
			AddRadios("Data length", "rdLength7", "7 bits", "rdLength8", "8 bits");
			AddRadios("Parity", "rdParityNone", "None", "rdParityEven", "Even", "rdParityOdd", "Odd");
			AddRadios("Stop bits", "rdStop1", "1 bit", "rdStop2", "2 bits");
			AddRadios("Flow control", "rdFlowNone", "None", "rdFlowXONXOFF", "XON/XOFF", "rdFlowEr", "ER");
			AddRow("lbSpeed", "Speed", new ComboBox { Name = "cbSpeed", DropDownStyle = ComboBoxStyle.DropDownList });
			AddRow("lbTimeout", "Timeout (s)", new NumericUpDown { Name = "udTimeout", Maximum = 999 });
			AddRow("lbRetry", "Retries", new NumericUpDown { Name = "udRetry", Maximum = 999 });
			AddRow("lbTxWait", "Send wait (ms)", new NumericUpDown { Name = "udTxWait", Maximum = 999 });
			AddRow("lbStation", "Station", new NumericUpDown { Name = "udStation", Maximum = 999 });
			Button bn = new Button { Name = "bnDefault", Text = "Default", Location = new Point(8, m_Y) };
			bn.Click += delegate { SetDefaultValue(true); };
			Controls.Add(bn);
			Size = new Size(392, m_Y + 28);
		}

		private void AddRadios(string title, params string[] namesAndTexts)
		{
			GroupBox box = new GroupBox { Text = title, Location = new Point(4, m_Y), Size = new Size(384, 44) };
			for (int i = 0; i < namesAndTexts.Length; i += 2)
			{
				box.Controls.Add(new RadioButton { Name = namesAndTexts[i], Text = namesAndTexts[i + 1], Location = new Point(8 + 62 * i, 16), Size = new Size(120, 22) });
			}
			Controls.Add(box);
			m_Y += 48;
		}

		private void AddRow(string labelName, string text, Control control)
		{
			Controls.Add(new Label { Name = labelName, Text = text, Location = new Point(8, m_Y + 3), Size = new Size(120, 20) });
			control.Location = new Point(136, m_Y);
			control.Width = 120;
			Controls.Add(control);
			m_Y += 26;
		}
	}
}
