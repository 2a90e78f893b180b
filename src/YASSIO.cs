/*
 * A Windows Forms settings page and its factory for a serial driver. MachineSIOControl moves a
 * series choice and a station address (1 to 247) between its controls and the driver's key table
 * m_api through DoDataExchange, where false loads and true saves. A load records the stored model
 * code in iOldModel, and the next save uses it to choose between codes 1/2 and 11/12. A flag key
 * decides whether the series box is shown and how the page is laid out. DriverProperty builds
 * these pages by group name and serves summaries and resource strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using ComSystem;
using ComSystem.BaseClasses;
using ComSystem.BaseClasses.EditDriver;

namespace ComSystem.Drivers.YAS_MEMS
{
	/// <summary>
	/// Summary description for MachineSIOControl.
	/// </summary>
    public class MachineSIOControl : DriverControl
    {
        #region  GUI : Ͻ
        private System.Windows.Forms.Button bnDefault;
        private System.Windows.Forms.Label lbSlaAdd;
        private System.Windows.Forms.Label lbSeries;
        private System.Windows.Forms.ComboBox cbSeries;
        private System.Windows.Forms.NumericUpDown udSlaAdd;
        private System.Windows.Forms.Label lbSeriesMP;
        private System.Windows.Forms.Label lbSeriesChange;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Hidden from the start and shown only by the Shift+X path in udSlaAdd_KeyDown; when
        /// checked, a save writes code 11 or 12.
        /// </summary>
        private System.Windows.Forms.CheckBox cbSeriesUpdate;
        #endregion

        #region  : ݒopϐ
		/// <summary>
		/// Last station address that was accepted; bad text is reset to it. It starts at 1 to match
		/// udSlaAdd's designer Minimum and Value.
		/// </summary>
		private	decimal		decSlaAddOldVal	= 1;
        /// <summary>
        /// Model code seen at the last load; it stays -1 until the first load, so a save before
        /// that writes the plain codes 1 or 2.
        /// </summary>
        private int iOldModel = -1;
        #endregion

        #region  : ͯď RSɐݒ肷ܰ
        /// <summary>
        /// cbSeries items are added in index order 0, 1, 2, and DDX_Combo_Model maps those indexes
        /// to model codes.
        /// </summary>
        public MachineSIOControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			Group = "guimachinesio";

            // Resource base name is the namespace plus ".String"; the same lookup is repeated in
            // DoDataExchange and DriverProperty.
            string strResName = String.Format("{0}.String", this.GetType().Namespace);
            ResourceManager rm = new ResourceManager(strResName, System.Reflection.Assembly.GetExecutingAssembly());
            cbSeries.Items.Add(rm.GetString("Series0"));
            cbSeries.Items.Add(rm.GetString("Series1"));

            cbSeries.Items.Add(rm.GetString("Series2"));
            // Titles for the two keys are copied from the label text, so they follow the localized
            // label resources.
            m_TitleTbl["[node],model"] = lbSeries.Text;
            m_TitleTbl["[node],StaNo"] = lbSlaAdd.Text;

            // Hidden and unchecked, so saves use the plain model codes unless Shift+X reveals the
            // box.
            ControlShow("cbSeriesUpdate", false);
            cbSeriesUpdate.Checked = false;
        }
        #endregion

        #region  : ޽״ НĂѰ
        /// <summary>
        /// PerformClosed is raised after base disposal whatever the value of disposing.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
            PerformClosed(this, new EventArgs());
		}
        #endregion

        #region  : Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MachineSIOControl));
            this.lbSlaAdd = new System.Windows.Forms.Label();
            this.udSlaAdd = new System.Windows.Forms.NumericUpDown();
            this.bnDefault = new System.Windows.Forms.Button();
            this.lbSeries = new System.Windows.Forms.Label();
            this.cbSeries = new System.Windows.Forms.ComboBox();
            this.lbSeriesMP = new System.Windows.Forms.Label();
            this.lbSeriesChange = new System.Windows.Forms.Label();
            this.cbSeriesUpdate = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.udSlaAdd)).BeginInit();
            this.SuspendLayout();
            // 
            // lbSlaAdd
            // 
            resources.ApplyResources(this.lbSlaAdd, "lbSlaAdd");
            this.lbSlaAdd.Name = "lbSlaAdd";
            // 
            // udSlaAdd
            // 
            resources.ApplyResources(this.udSlaAdd, "udSlaAdd");
            this.udSlaAdd.Maximum = new decimal(new int[] {
            247,
            0,
            0,
            0});
            this.udSlaAdd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSlaAdd.Name = "udSlaAdd";
            this.udSlaAdd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udSlaAdd.KeyDown += new System.Windows.Forms.KeyEventHandler(this.udSlaAdd_KeyDown);
            // 
            // bnDefault
            // 
            resources.ApplyResources(this.bnDefault, "bnDefault");
            this.bnDefault.Name = "bnDefault";
            this.bnDefault.Click += new System.EventHandler(this.bnDefault_Click);
            // 
            // lbSeries
            // 
            resources.ApplyResources(this.lbSeries, "lbSeries");
            this.lbSeries.Name = "lbSeries";
            // 
            // cbSeries
            // 
            this.cbSeries.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbSeries, "cbSeries");
            this.cbSeries.Name = "cbSeries";
            this.cbSeries.SelectedIndexChanged += new System.EventHandler(this.cbSeries_SelectedIndexChanged);
            // 
            // lbSeriesMP
            // 
            resources.ApplyResources(this.lbSeriesMP, "lbSeriesMP");
            this.lbSeriesMP.Name = "lbSeriesMP";
            // 
            // lbSeriesChange
            // 
            resources.ApplyResources(this.lbSeriesChange, "lbSeriesChange");
            this.lbSeriesChange.Name = "lbSeriesChange";
            // 
            // cbSeriesUpdate
            // 
            resources.ApplyResources(this.cbSeriesUpdate, "cbSeriesUpdate");
            this.cbSeriesUpdate.Name = "cbSeriesUpdate";
            // 
            // MachineSIOControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbSeriesUpdate);
            this.Controls.Add(this.lbSeriesChange);
            this.Controls.Add(this.lbSeriesMP);
            this.Controls.Add(this.cbSeries);
            this.Controls.Add(this.lbSeries);
            this.Controls.Add(this.bnDefault);
            this.Controls.Add(this.udSlaAdd);
            this.Controls.Add(this.lbSlaAdd);
            this.Name = "MachineSIOControl";
            ((System.ComponentModel.ISupportInitialize)(this.udSlaAdd)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region  : üϯ X-YAS_MEMS_PLUGIN
        public override UInt32	DoDataExchange(bool bSave)
		{
			// With the flag at "1", the series box is used; any other value forces model 0 and
			// shows a fixed label instead.
			if(m_api["YAS_MEMS_GL_SC"].ToString() == "1")
			{
                ControlShow("cbSeries", true);
                ControlShow("lbSeriesMP", false);
                DDX_Combo_Model(bSave);

                ControlShow("lbSeriesChange", true);
                System.Windows.Forms.Control lbSlaAddCtl = this.ControlGet("lbSlaAdd");
                System.Windows.Forms.Control udSlaAddCtl = this.ControlGet("udSlaAdd");
                System.Windows.Forms.Control lbSeriesChangeCtl = this.ControlGet("lbSeriesChange");
                Control bnDefaultCtl = this.ControlGet("bnDefault");
                // The shift runs only while lbSlaAdd and lbSeriesChange share a spot; once it has
                // run the spots differ, so later calls do not shift again. Example: with a label
                // height of 13, lbSlaAdd at Y 10 moves to 23 and the page grows by 13.
                if (lbSlaAddCtl.Location == lbSeriesChangeCtl.Location)
                {
                    // (1) lbSlaAdd
                    lbSeriesChangeCtl.Location = lbSlaAddCtl.Location;
                    lbSlaAddCtl.Location = new Point(lbSlaAddCtl.Location.X, lbSlaAddCtl.Location.Y + lbSeriesChange.Size.Height);

                    // (2) udSlaAdd
                    udSlaAddCtl.Location = new Point(udSlaAddCtl.Location.X, udSlaAddCtl.Location.Y + lbSeriesChange.Size.Height);

                    // (3) cbSeriesUpdate
                    cbSeriesUpdate.Location = new Point(cbSeriesUpdate.Location.X, cbSeriesUpdate.Location.Y + lbSeriesChange.Size.Height);

                    // (4) bnDefault
                    bnDefaultCtl.Location = new Point(bnDefaultCtl.Location.X, bnDefaultCtl.Location.Y + lbSeriesChange.Size.Height);
                    this.Size = new Size(this.Size.Width, this.Size.Height + lbSeriesChange.Size.Height);
                }
                // DDX_Combo_Model has already written the new code. Going from 1 or 2 to 11 or 12
                // only happens with cbSeriesUpdate checked, so the notice appears only then.
                if (bSave)
                {
                    int model = int.Parse(m_api["[node],model"].ToString());
                    if (((iOldModel == 1) || (iOldModel == 2)) && ((model == 11) || (model == 12)))
                    {
                        string strResName = String.Format("{0}.String", this.GetType().Namespace);
                        ResourceManager rm = new ResourceManager(strResName, System.Reflection.Assembly.GetExecutingAssembly());
                        string message = rm.GetString("Open_Confirm_1");
                        message += "\n" + rm.GetString("Open_Confirm_2");
                        MessageBox.Show(this, message + "\n" + rm.GetString("Open_Confirm_3"), rm.GetString("INFOR"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            else
            {
                // A visible series box means this branch has not run yet. The page shrinks once
                // and the default button is pinned to the bottom-right corner; hiding cbSeries
                // below keeps this from repeating.
                if (cbSeries.Visible)
                {
                    this.Size = new Size(this.Size.Width, this.Size.Height - cbSeriesUpdate.Size.Height);
                    bnDefault.Location = new Point(this.Size.Width - bnDefault.Size.Width, this.Size.Height - bnDefault.Size.Height);
                }
                ControlShow("cbSeries", false);
                ControlShow("lbSeriesMP", true);

                ControlShow("lbSeriesChange", false);

                // In this mode the model is always 0, and the summary shows the fixed label text.
                m_api["[node],model"] = 0;
                if (m_IsSummary)
                {
                    AddSummary("[node],model", lbSeriesMP.Text);
                }
            }

            // Text of four or more characters is rejected without parsing. Shorter text is checked
            // against 1..247 only on save; bad text is reverted to the last accepted value.
            if (udSlaAdd.Text.Length < 4)
            {
                // Text that is not a number (for example empty or "-5") is bad text as well.
                UInt32 ret_val;
                if (bSave)
                {
                    if (!UInt32.TryParse(this.udSlaAdd.Text, out ret_val) || (ret_val < 1) || (247 < ret_val))
                    {
                        udSlaAdd.Text = decSlaAddOldVal.ToString();
                        udSlaAdd.Value = decSlaAddOldVal;
                    }
                }
            }
            else
            {
                // This also runs on a load, so long text is replaced even when nothing is being
                // saved.
                udSlaAdd.Text = decSlaAddOldVal.ToString();
                udSlaAdd.Value = decSlaAddOldVal;
            }
            // DDX_Text moves the value between udSlaAdd and "[node],StaNo" in the direction set by
            // bSave.
            this.DDX_Text(bSave, udSlaAdd, "[node],StaNo");

            // After a load this holds the loaded address, so later bad text is reset to it.
            decSlaAddOldVal = udSlaAdd.Value;

            return	0;
		}
		#endregion

		#region  : R₪+a:ؖRTѡfl eq f : Ӫ@߰ ̰ČdialogĒkڰ
		/// <summary>
		/// On save, index 0 writes "0". Index 1 writes "11" when the loaded code was 0, 11 or 12 or
		/// cbSeriesUpdate is checked, and "1" otherwise; index 2 writes "12" or "2" by the same
		/// test. Example: loaded 2, index 1, box unchecked gives "1", and checked gives "11". On
		/// load, the code modulo 10 picks the index, so 11 maps to 1. A code with no matching index
		/// throws, and the empty catch leaves the selection unchanged, with iOldModel already
		/// updated.
		/// </summary>
		private void DDX_Combo_Model(bool bSave)
		{
			try
			{
                if (bSave)
                {
                    switch (cbSeries.SelectedIndex)
                    {
                        case 0:
                            m_api["[node],model"] = "0"; break;
                        case 1:
                            if (iOldModel == 0 || iOldModel == 11 || iOldModel == 12 || cbSeriesUpdate.Checked)
                            {
                                m_api["[node],model"] = "11"; break;
                            }
                            else
                            {
                                m_api["[node],model"] = "1"; break;
                            }

                        case 2:
                            if (iOldModel == 0 || iOldModel == 11 || iOldModel == 12 || cbSeriesUpdate.Checked)
                            {
                                m_api["[node],model"] = "12";
                                break;
                            }
                            else
                            {
                                m_api["[node],model"] = "2";
                                break;
                            }
                    }
                }
                else
                {
                    int model = int.Parse(m_api["[node],model"].ToString());
                    iOldModel = model;
                    model %= 10;
                    this.cbSeries.SelectedIndex = model;

                    if ((m_IsSummary) && (this.cbSeries.Visible))
                    {
                        AddSummary("[node],model", cbSeries.SelectedItem.ToString());
                    }
                }
            }
			catch
			{
			}
		}

        /// <summary>
        /// The default values are applied by the base class.
        /// </summary>
        private void bnDefault_Click(object sender, EventArgs e)
        {
            base.SetDefaultValue(true);
        }
        #endregion

        #region  : ̧½Þу^ݽڲ(udSlaAdd)KeyDown
        /// <summary>
        /// Shift+X typed in the address box reveals cbSeriesUpdate only when series 1 or 2 is
        /// selected and the loaded code was 1 or 2. Control.ModifierKeys reads the live Shift
        /// state, not e.Modifiers.
        /// </summary>
        private void udSlaAdd_KeyDown(object sender, KeyEventArgs e)
        {
            if (((Control.ModifierKeys & Keys.Shift) != 0) && (e.KeyCode == Keys.X))
            {
                if ((cbSeries.SelectedIndex == 1) || (cbSeries.SelectedIndex == 2))
                {
                    if ((iOldModel == 1) || (iOldModel == 2))
                    {
                        ControlShow("cbSeriesUpdate", true);

                        bnDefault.Location = new Point(this.Size.Width - bnDefault.Size.Width, this.Size.Height - bnDefault.Size.Height);
                    }
                }
            }
        }
        #endregion

        #region  : RTѡ(cbSeries)OnChange
        /// <summary>
        /// Disabling the box does not uncheck it, but index 0 saves "0" whatever the box's state.
        /// </summary>
        private void cbSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbSeries.SelectedIndex == 0)
            {
                cbSeriesUpdate.Enabled = false;
            }
            else
            {
                cbSeriesUpdate.Enabled = true;
            }
        }
        #endregion
    }	

    /// <summary>
	/// Summary description for DriverProperty.
	/// </summary>
    public class DriverProperty : ComSystem.BaseClasses.EditDriver.DriverProperty
    {
        #region  : ݽġ
        public DriverProperty() : base()
		{
		}
        #endregion

        #region  : Дײ߱i@֐
        /// <summary>
        /// The three device groups share DeviceControl. An unknown group returns null before any
        /// setup; otherwise the page gets the driver's API table and its group name.
        /// </summary>
        public override IDriverControl NewGUI(UInt32 DriverID, string Group)
		{
			IDriverControl	retval	= null;

            if (Group == "guiportsio")
			{
                retval = new PortSIOControl();
            }
			else if(Group == "guimachinesio")
			{
                retval = new MachineSIOControl();
			}
            else if (Group == "guibitdevice")
            {
                retval = new DeviceControl();
            }
            else if (Group == "guiworddevice")
            {
                retval = new DeviceControl();
            }
            else if (Group == "guidsystemdevice")
            {
                retval = new DeviceControl();
            }

            if (retval == null)
            {
                return null;
            }
            ((DriverControl)retval).DriverAPIs = DriverAPIs(DriverID);
            ((DriverControl)retval).Group = Group;

			return retval;
		}

		/// <summary>
		/// Passes straight to the base class.
		/// </summary>
		public override UInt32 InQuiry(UInt32 DriverID, string Key)
		{
			return base.InQuiry(DriverID, Key);
		}

        /// <summary>
        /// Each summary key builds a fresh page for its group and returns that page's summary; an
        /// unknown key returns null.
        /// </summary>
        public override object GetPropertySummary(UInt32 DriverID, string strKey)
        {
            DriverControl retval = null;
            switch (strKey)
            {
                case "[node,summary]":
                    retval = NewGUI(DriverID, "guimachinesio") as DriverControl;
                    break;
                case "[sio,summary]":
                    retval = NewGUI(DriverID, "guiportsio") as DriverControl;
                    break;
            }
            if (retval == null)
            {
                return null;
            }
            return retval.GetSummary();
        }

        /// <summary>
        /// The name comes from the "Name" resource string; DriverID plays no part in the result.
        /// </summary>
        public override object GetPropertyName(UInt32 DriverID)
        {
            string strResName = String.Format("{0}.String", this.GetType().Namespace);
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(strResName, System.Reflection.Assembly.GetExecutingAssembly());
            return rm.GetString("Name");
        }
        /// <summary>
        /// Same lookup as GetPropertyName, reading the "MakerName" string.
        /// </summary>
        public override object GetPropertyMakerName(UInt32 DriverID)
        {
            string strResName = String.Format("{0}.String", this.GetType().Namespace);
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(strResName, System.Reflection.Assembly.GetExecutingAssembly());
            return rm.GetString("MakerName");
        }
        #endregion
    }
}
