/*
 * xUnit tests drive the YAS_MEMS driver the way the host does: write settings into the driver API
 * for id 1, create a panel with NewGUI for a group, call ControlInitialize, load with
 * DoDataExchange(false), change controls, then save with DoDataExchange(true). Assertions read
 * either the settings object or the controls. The Open and TypeInto helpers carry that sequence
 * and the typing, so each test only states its inputs and expected values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ComSystem.BaseClasses;
using ComSystem.BaseClasses.EditDriver;
using Xunit;

public class DriverTests
{
	/// <summary>
	/// xUnit builds a new instance for each test case, so each test starts from fresh default
	/// settings.
	/// </summary>
	private readonly ComSystem.Drivers.YAS_MEMS.DriverProperty m_Property = new ComSystem.Drivers.YAS_MEMS.DriverProperty();

	private DriverAPI Api
	{
		get { return m_Property.DriverAPIs(1); }
	}

	/// <summary>Opens a panel as the host does, with the given key/value settings.</summary>
	private DriverControl Open(string group, params string[] settings)
	{
		// Settings come as key/value pairs, so an odd count throws at settings[i + 1].
		for (int i = 0; i < settings.Length; i += 2)
		{
			Api[settings[i]] = settings[i + 1];
		}
		DriverControl gui = (DriverControl)m_Property.NewGUI(1, group);
		gui.ControlInitialize(group, Convert.ToUInt16(Api["dev,model"]), (string)Api["dev,address"]);
		gui.DoDataExchange(false);
		return gui;
	}

	/// <summary>Clears the box, then types the text into it, as a user would.</summary>
	private static void TypeInto(DriverControl gui, string name, string text)
	{
		Control box = gui.ControlGet(name);
		// Text goes into the first TextBox child when there is one, as inside a NumericUpDown;
		// otherwise into the control itself.
		box = box.Controls.OfType<TextBox>().FirstOrDefault() ?? box;
		// Clearing first makes the later assignment a change even when the text equals the current
		// one.
		box.Text = "";
		box.Text = text;
	}

	[Fact]
	public void NewGUIGivesEachGroupItsPanelWithTheSettingsBound()
	{
		Type[] expected = { typeof(ComSystem.Drivers.YAS_MEMS.PortSIOControl), typeof(ComSystem.Drivers.YAS_MEMS.MachineSIOControl),
			typeof(ComSystem.Drivers.YAS_MEMS.DeviceControl), typeof(ComSystem.Drivers.YAS_MEMS.DeviceControl), typeof(ComSystem.Drivers.YAS_MEMS.DeviceControl) };
		string[] groups = { "guiportsio", "guimachinesio", "guibitdevice", "guiworddevice", "guidsystemdevice" };
		for (int i = 0; i < groups.Length; i++)
		{
			DriverControl gui = (DriverControl)m_Property.NewGUI(1, groups[i]);
			Assert.IsType(expected[i], gui);
			Assert.Equal(groups[i], gui.Group);
			// Reads the private m_api field by reflection to check that the panel holds the same
			// settings object as Api.
			Assert.Same(Api, typeof(DriverControl).GetField("m_api", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gui));
		}
		Assert.Null(m_Property.NewGUI(1, "guiother"));
	}

	[Fact]
	public void NameMakerAndInQuiry()
	{
		Assert.Equal("Serial station driver", m_Property.GetPropertyName(1));
		Assert.Equal("Station maker", m_Property.GetPropertyMakerName(1));
		Api["[node],StaNo"] = "17";
		Assert.Equal(17u, m_Property.InQuiry(1, "[node],StaNo"));
	}

	[Fact]
	public void SerialLinkLoadsDefaultsAndSavesChanges()
	{
		DriverControl gui = Open("guiportsio");
		ComboBox speed = (ComboBox)gui.ControlGet("cbSpeed");
		Assert.Equal(7, speed.Items.Count);
		// The stored default "0192" shows as the entry "19200"; index 6 later saves as "1152".
		Assert.Equal("19200", speed.SelectedItem);
		Assert.False(gui.ControlGet("udStation").Visible);
		Control bn = gui.ControlGet("bnDefault");
		// The panel is expected to end exactly at the Default button's bottom-right corner.
		Assert.Equal(gui.Size, new System.Drawing.Size(bn.Right, bn.Bottom));

		foreach (string name in new[] { "rdRS422_4", "rdLength7", "rdParityOdd", "rdStop2", "rdFlowXONXOFF" })
		{
			((RadioButton)gui.ControlGet(name)).Checked = true;
		}
		speed.SelectedIndex = 6;
		TypeInto(gui, "udTimeout", "127");
		Assert.Equal(0u, gui.DoDataExchange(true));
		// Expected codes, in the order of the keys below.
		Assert.Equal(new object[] { "4", "1", "4", "2", "2", "1152", "127" },
			new[] { "siotype", "length", "parity", "stop", "flow", "speed", "timeout" }.Select(k => Api["[sio]," + k]));
	}

	/// <summary>
	/// An out-of-range or unparsable value is neither saved nor kept on reload; the last accepted
	/// value comes back. For example, timeout rejects 0 and 200 but accepts 127, while retry and
	/// txwait reject 256 but accept 255.
	/// </summary>
	[Theory]
	[InlineData("udTimeout", "timeout", "0", "127")]
	[InlineData("udTimeout", "timeout", "200", "127")]
	[InlineData("udRetry", "retry", "256", "255")]
	[InlineData("udTxWait", "txwait", "256", "255")]
	[InlineData("udTxWait", "txwait", "1000", "255")]
	[InlineData("udTimeout", "timeout", "", "127")]
	[InlineData("udRetry", "retry", "-", "255")]
	[InlineData("udTxWait", "txwait", "", "255")]
	public void SerialLinkRevertsToTheLastAcceptedValue(string name, string key, string bad, string accepted)
	{
		DriverControl gui = Open("guiportsio");
		TypeInto(gui, name, accepted);
		gui.DoDataExchange(true);
		TypeInto(gui, name, bad);
		gui.DoDataExchange(true);
		Assert.Equal(accepted, Api["[sio]," + key]);
		TypeInto(gui, name, bad);
		// Reloading over the bad text shows the accepted value again.
		gui.DoDataExchange(false);
		Assert.Equal(accepted, gui.ControlGet(name).Text);
	}

	/// <summary>
	/// Models are one digit, or two digits where the update box adds 10. The series index is loaded
	/// % 10: "12" gives 2, and entry 1 with update saves "11". Loaded "12" with entry 0 and no
	/// update saves "0".
	/// </summary>
	[Theory]
	[InlineData("11", false, 1, "11")]
	[InlineData("1", false, 1, "1")]
	[InlineData("1", true, 1, "11")]
	[InlineData("2", true, 2, "12")]
	[InlineData("12", false, 0, "0")]
	public void StationSeriesMapsToModel(string loaded, bool update, int entry, string saved)
	{
		DriverControl gui = Open("guimachinesio", "YAS_MEMS_GL_SC", "1", "[node],model", loaded);
		ComboBox series = (ComboBox)gui.ControlGet("cbSeries");
		Assert.Equal(int.Parse(loaded) % 10, series.SelectedIndex);
		series.SelectedIndex = entry;
		((CheckBox)gui.ControlGet("cbSeriesUpdate")).Checked = update;
		int notices = 0;
		// A Windows Forms timer ticks on the message loop that a modal window runs, so it can
		// close a notice shown during DoDataExchange(true). Each window it closes counts as one
		// notice.
		Timer closer = new Timer { Interval = 200 };
		closer.Tick += delegate
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				notices++;
				form.Close();
			}
		};
		closer.Start();
		gui.DoDataExchange(true);
		closer.Stop();
		Assert.Equal(saved, Api["[node],model"]);
		// A notice is expected only when a one-digit model is saved as a two-digit one.
		Assert.Equal(loaded.Length == 1 && saved.Length == 2 ? 1 : 0, notices);
	}

	[Fact]
	public void StationRelayoutRunsOnceAndStationNumberReverts()
	{
		// NewGUI is called without Open, so the first load happens below.
		DriverControl gui = (DriverControl)m_Property.NewGUI(1, "guimachinesio");
		Control label = gui.ControlGet("lbSlaAdd"), bn = gui.ControlGet("bnDefault");
		int y = label.Top, height = gui.Height, shift = gui.ControlGet("lbSeriesChange").Height;
		gui.DoDataExchange(false);
		// The second load must not shift again: the layout moves down by lbSeriesChange's height
		// only once.
		gui.DoDataExchange(false);
		Assert.Equal(y + shift, label.Top);
		Assert.Equal(height + shift, gui.Height);
		Assert.Equal(gui.Height, bn.Bottom);

		TypeInto(gui, "udSlaAdd", "247");
		gui.DoDataExchange(true);
		// The station number accepts up to 247; 0, 248, 1000, empty and non-numeric text each
		// leave "247" saved.
		foreach (string bad in new[] { "0", "248", "1000", "", "x" })
		{
			TypeInto(gui, "udSlaAdd", bad);
			gui.DoDataExchange(true);
			Assert.Equal("247", Api["[node],StaNo"]);
		}
	}

	[Fact]
	public void StationFixedLayoutForcesModelZero()
	{
		// With YAS_MEMS_GL_SC at "0", loading forces the model to "0" and shows lbSeriesMP instead
		// of the series combo.
		DriverControl gui = Open("guimachinesio", "YAS_MEMS_GL_SC", "0", "[node],model", "11");
		Assert.Equal("0", Api["[node],model"].ToString());
		Assert.True(gui.ControlGet("lbSeriesMP").Visible);
		Assert.False(gui.ControlGet("cbSeries").Visible);
	}

	[Fact]
	public void DefaultButtonPutsTheDefaultsBack()
	{
		DriverControl gui = Open("guimachinesio", "[node],model", "11", "[node],StaNo", "5");
		((Button)gui.ControlGet("bnDefault")).PerformClick();
		Assert.Equal("0", Api["[node],model"]);
		Assert.Equal("1", Api["[node],StaNo"]);
		Assert.Equal(0, ((ComboBox)gui.ControlGet("cbSeries")).SelectedIndex);
		Assert.Equal("1", gui.ControlGet("udSlaAdd").Text);
	}

	/// <summary>
	/// The type list depends on both group and model; the system-device group offers only one type.
	/// </summary>
	[Theory]
	[InlineData("guiworddevice", "0", "GMW GIW GMB GIB EGMB EGIB")]
	[InlineData("guibitdevice", "11", "0 1 D X Y M P Q 3 4 R 7")]
	[InlineData("guibitdevice", "12", "0 1 D 3 4 R A")]
	[InlineData("guidsystemdevice", "0", "GMW")]
	[InlineData("guidsystemdevice", "12", "4")]
	public void DeviceTypesPerGroupAndModel(string group, string model, string types)
	{
		DriverControl gui = Open(group, "dev,model", model);
		Assert.Equal(types, string.Join(" ", ((ComboBox)gui.ControlGet("ComboDeviceType")).Items.Cast<string>()));
	}

	[Theory]
	[InlineData("guiworddevice", "0", "GMW", "00000")]
	[InlineData("guibitdevice", "11", "0", "00000")]
	public void DeviceLoadWithoutAddressShowsTheDefault(string group, string model, string type, string address)
	{
		// With no dev,address set, the panel shows the default address, number 0 in five digits.
		DriverControl gui = Open(group, "dev,model", model);
		Assert.Equal(type, gui.ControlGet("ComboDeviceType").Text);
		Assert.Equal(address, gui.ControlGet("EditAddress").Text);
	}

	[Theory]
	[InlineData("guiworddevice", "GIW", "12", "GIW00012")]
	[InlineData("guibitdevice", "GMW", "12.3", "GMW00012.3")]
	public void DeviceSaveStoresTheCanonicalText(string group, string type, string address, string saved)
	{
		// The preset bit-device address must be replaced by the save. In the bit group, a word
		// type needs a bit number: GMW with "12.3" saves "GMW00012.3", and the box then shows the
		// text without the type name.
		DriverControl gui = Open(group, "dev,model", "0", "dev,address", "GIB00001");
		gui.ControlGet("ComboDeviceType").Text = type;
		TypeInto(gui, "EditAddress", address);
		Assert.Equal(0u, gui.DoDataExchange(true));
		Assert.Equal(saved, Api["dev,address"]);
		Assert.Equal(saved.Substring(type.Length), gui.ControlGet("EditAddress").Text);
	}

	[Fact]
	public void DeviceSaveFailsAndStoresNothing()
	{
		// With no type selected, the save reports uint.MaxValue.
		DriverControl gui = Open("guidsystemdevice", "dev,model", "12");
		((ComboBox)gui.ControlGet("ComboDeviceType")).SelectedIndex = -1;
		TypeInto(gui, "EditAddress", "12");
		Assert.Equal(uint.MaxValue, gui.DoDataExchange(true));
		gui = Open("guibitdevice", "dev,model", "0", "dev,address", "GMB00001");
		// "12x" is not a number, "12" lacks the bit a word device needs in the bit group, and
		// "12.16" has a bit above 15.
		foreach (string bad in new[] { "12x", "12", "12.16" })
		{
			gui.ControlGet("ComboDeviceType").Text = "GMW";
			TypeInto(gui, "EditAddress", bad);
			Assert.Equal(uint.MaxValue, gui.DoDataExchange(true));
		}
		Assert.Equal("GMB00001", Api["dev,address"]);
		// A word panel loaded without ControlInitialize also reports uint.MaxValue.
		Assert.Equal(uint.MaxValue, ((DriverControl)m_Property.NewGUI(1, "guiworddevice")).DoDataExchange(false));
	}

	[Fact]
	public void SummariesHaveTitledLines()
	{
		Api["[node],StaNo"] = "9";
		Assert.Equal("Series: Series 0 (model 0)" + Environment.NewLine + "Station number: 9", m_Property.GetPropertySummary(1, "[node,summary]"));
		// A speed line titled with its own key is expected, since AddSummary falls back to the key
		// when the key has no title.
		Assert.Contains("[sio],speed: 19200", (string)m_Property.GetPropertySummary(1, "[sio,summary]"));
		Assert.Null(m_Property.GetPropertySummary(1, "[dev,summary]"));
	}
}
