// Stands in for the host (the screen editor): loads the plug-in's DriverProperty, opens one of its
// panels with the given settings, and prints what OK saves and the summaries.
using System;
using System.Linq;
using System.Windows.Forms;
using ComSystem.BaseClasses.EditDriver;

/// <summary>
/// Entry point; args[0] picks the panel group and any later arguments override settings before the
/// panel loads them. Returns 1 on bad use or an unknown group, else 0.
/// </summary>
static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		// With no group there is nothing to open, so only the usage line is printed.
		if (args.Length == 0)
		{
			Console.WriteLine("usage: Example GROUP [key=value ...]");
			return 1;
		}
		ComSystem.Drivers.YAS_MEMS.DriverProperty property = new ComSystem.Drivers.YAS_MEMS.DriverProperty();
		// Settings are filled before NewGUI so the panel's first load already sees the
		// command-line values.
		ComSystem.BaseClasses.DriverAPI api = property.DriverAPIs(1);
		foreach (string setting in args.Skip(1))
		{
			// Each setting is split at its first '=', so "a=b=c" sets key a to "b=c"; an argument
			// must contain '='.
			int eq = setting.IndexOf('=');
			api[setting.Substring(0, eq)] = setting.Substring(eq + 1);
		}
		Console.WriteLine("{0} / {1}", property.GetPropertyName(1), property.GetPropertyMakerName(1));
		IDriverControl gui = property.NewGUI(1, args[0]);
		if (gui == null)
		{
			Console.WriteLine("no panel for group " + args[0]);
			return 1;
		}
		// The host passes the device model and address from the settings; with the stub's
		// defaults, dev,model "0" gives 0 and dev,address is null.
		gui.ControlInitialize(args[0], Convert.ToUInt16(api["dev,model"]), (string)api["dev,address"]);
		gui.DoDataExchange(false);

		Control panel = (Control)gui;
		Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
		Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
		FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
		buttons.Controls.AddRange(new Control[] { cancel, ok });
		// The window is sized to the panel plus the 32-pixel button strip docked below it.
		Form form = new Form { Text = args[0], AcceptButton = ok, CancelButton = cancel, ClientSize = new System.Drawing.Size(panel.Width, panel.Height + 32) };
		form.Controls.Add(panel);
		form.Controls.Add(buttons);
		// Only OK saves; Cancel leaves the settings as loaded, command-line values included.
		if (form.ShowDialog() == DialogResult.OK)
		{
			Console.WriteLine("DoDataExchange(true) = " + gui.DoDataExchange(true));
			// Keys are sorted ordinally so the output order does not depend on the Hashtable's
			// ordering.
			foreach (string key in api.Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal))
			{
				Console.WriteLine("{0}={1}", key, api[key]);
			}
		}
		// The summaries print whether the dialog ended with OK or Cancel.
		Console.WriteLine(property.GetPropertySummary(1, "[node,summary]"));
		Console.WriteLine(property.GetPropertySummary(1, "[sio,summary]"));
		return 0;
	}
}
