// Stands in for the host's SDK: the panel base that the screen editor calls. Not part of the
// plug-in; written from what it calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ComSystem.BaseClasses.EditDriver
{
	/// <summary>What the host calls on a settings panel.</summary>
	public interface IDriverControl
	{
		uint DoDataExchange(bool bSave);
		void ControlInitialize(string strGroup, ushort usModel, string strAddress);
		string GetSummary();
	}

	/// <summary>
	/// A settings panel: exchanges its controls with the driver's settings (DDX) and builds a
	/// summary of "title: text" lines while m_IsSummary is set.
	/// </summary>
	public class DriverControl : UserControl, IDriverControl
	{
		protected ComSystem.BaseClasses.DriverAPI m_api;
		protected Hashtable m_TitleTbl = new Hashtable();
		protected bool m_IsSummary;
		private readonly List<string> m_Summary = new List<string>();
		// Keys this panel has exchanged.
		private readonly List<string> m_Keys = new List<string>();

		public event EventHandler Closed;

		public string Group { get; set; }

		public ComSystem.BaseClasses.DriverAPI DriverAPIs
		{
			set { m_api = value; }
		}

		public virtual uint DoDataExchange(bool bSave)
		{
			return 0;
		}

		public virtual void ControlInitialize(string strGroup, ushort usModel, string strAddress)
		{
		}

		public string GetSummary()
		{
			m_Summary.Clear();
			m_IsSummary = true;
			try
			{
				DoDataExchange(false);
			}
			finally
			{
				m_IsSummary = false;
			}
			return string.Join(Environment.NewLine, m_Summary);
		}

		protected void AddSummary(string key, string text)
		{
			m_Summary.Add((m_TitleTbl[key] ?? key) + ": " + text);
		}

		/// <summary>A child control at any depth, else null.</summary>
		public Control ControlGet(string name)
		{
			Control[] found = Controls.Find(name, true);
			return found.Length > 0 ? found[0] : null;
		}

		public void ControlShow(string name, bool show)
		{
			ControlGet(name).Visible = show;
		}

		private string Exchanged(string key)
		{
			if (!m_Keys.Contains(key))
			{
				m_Keys.Add(key);
			}
			object value = m_api[key];
			return value == null ? null : value.ToString();
		}

		protected void DDX_Text(bool bSave, Control control, string key)
		{
			string value = Exchanged(key);
			if (bSave)
			{
				m_api[key] = control.Text;
				return;
			}
			NumericUpDown ud = control as NumericUpDown;
			if (ud != null)
			{
				ud.Value = decimal.Parse(value);
			}
			control.Text = value;
			if (m_IsSummary)
			{
				AddSummary(key, control.Text);
			}
		}

		protected void DDX_Radio(bool bSave, string name, string key, string value)
		{
			RadioButton rd = (RadioButton)ControlGet(name);
			bool equal = Exchanged(key) == value;
			if (bSave)
			{
				if (rd.Checked)
				{
					m_api[key] = value;
				}
				return;
			}
			rd.Checked = equal;
			if (m_IsSummary && equal)
			{
				AddSummary(key, rd.Text);
			}
		}

		/// <summary>The combo's index is the index of the setting among codes.</summary>
		protected void DDX_Combo(bool bSave, string name, string key, params string[] codes)
		{
			ComboBox cb = (ComboBox)ControlGet(name);
			string value = Exchanged(key);
			if (bSave)
			{
				if (cb.SelectedIndex >= 0)
				{
					m_api[key] = codes[cb.SelectedIndex];
				}
				return;
			}
			cb.SelectedIndex = Array.IndexOf(codes, value);
			if (m_IsSummary)
			{
				AddSummary(key, cb.Text);
			}
		}

		/// <summary>
		/// Puts back the defaults of the panel's settings (those it has exchanged or titled); when
		/// update, loads them.
		/// </summary>
		protected void SetDefaultValue(bool update)
		{
			foreach (DictionaryEntry entry in ComSystem.BaseClasses.DriverAPI.Defaults)
			{
				if (m_Keys.Contains((string)entry.Key) || m_TitleTbl.ContainsKey(entry.Key))
				{
					m_api[(string)entry.Key] = entry.Value;
				}
			}
			if (update)
			{
				DoDataExchange(false);
			}
		}

		protected void PerformClosed(object sender, EventArgs e)
		{
			if (Closed != null)
			{
				Closed(sender, e);
			}
		}
	}
}
