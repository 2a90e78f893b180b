/*
 * Serial port settings page: the constructor trims the inherited form, and DoDataExchange moves
 * each radio, combo and numeric field to or from a "[sio]" key in either direction. The three
 * numeric fields keep their last accepted value in a field, and input that is out of range or too
 * long is replaced by that value before the exchange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComSystem.BaseClasses.EditDriver;

namespace ComSystem.Drivers.YAS_MEMS
{
	public class PortSIOControl : ComSystem.BaseClasses.EditDriver.PortSIOControl
	{
		/// <summary>
		/// Last accepted value for each numeric field: timeout starts at 3, retry at 2 and tx wait
		/// at 0, and each is updated after every exchange.
		/// </summary>
		private decimal decTimeoutOldVal = 3;
		private decimal decRetryOldVal = 2;
		private decimal decTxWaitOldVal;
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
        private System.ComponentModel.IContainer components;

		public PortSIOControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			ComboBox cs;
			Button bn;

			cs = (ComboBox) ControlGet("cbSpeed");
			cs.Items.Clear();
			// These seven speeds are listed in the same order as the seven codes passed to
			// DDX_Combo for cbSpeed.
			cs.Items.AddRange( new object[] {"2400", "4800", "9600", "19200", "38400", "57600", "115200"});
			
			// Station設定項目を非表示
			ControlShow("lbStation", false);
			ControlShow("udStation", false);

			//デフォルトボタンを右下へ
			bn = (Button) ControlGet("bnDefault");
			// Places the default button flush with the bottom-right corner, using the control's
			// own size.
			bn.Location = new Point(Size.Width-bn.Size.Width,Size.Height-bn.Size.Height);
		}
		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PortSIOControl));
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PortSIOControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}

		#endregion

		public  override uint	DoDataExchange( bool bSave )
		{
			// Each radio in a group writes or matches its own code under one shared key, for
			// example rdRS422_4 pairs with 4 in [sio],siotype.
			DDX_Radio(bSave, "rdRS232c",			"[sio],siotype", "1");
			DDX_Radio(bSave, "rdRS422_2",			"[sio],siotype", "2");
			DDX_Radio(bSave, "rdRS422_4",			"[sio],siotype", "4");
			DDX_Combo(bSave, "cbSpeed",				"[sio],speed", "0024","0048","0096","0192","0384","0576","1152");
			DDX_Radio(bSave, "rdLength7",			"[sio],length", "1");
			DDX_Radio(bSave, "rdLength8",			"[sio],length", "2");
			DDX_Radio(bSave, "rdParityNone",		"[sio],parity", "1");
			DDX_Radio(bSave, "rdParityEven",		"[sio],parity", "2");
			DDX_Radio(bSave, "rdParityOdd",			"[sio],parity", "4");
			DDX_Radio(bSave, "rdStop1",				"[sio],stop", "1");
			DDX_Radio(bSave, "rdStop2",				"[sio],stop", "2");
			DDX_Radio(bSave, "rdFlowNone",			"[sio],flow", "1");
			DDX_Radio(bSave, "rdFlowXONXOFF",		"[sio],flow", "2");
			DDX_Radio(bSave, "rdFlowEr",			"[sio],flow", "4");

			// TimeOut 設定
			NumericUpDown ud = (NumericUpDown)ControlGet("udTimeout");
			// Text of four or more characters is always replaced by the last accepted value, on
			// load as well as on save. Shorter text is checked only on save and has to parse to 1
			// through 127, so 0 or 200 fall back to the old value.
			if (ud.Text.Length < 4)
			{
				uint tempval;
				if (bSave == true && (!UInt32.TryParse(ud.Text, out tempval) || tempval < 1 || tempval > 127))
				{
					ud.Text = decTimeoutOldVal.ToString();
					ud.Value =decTimeoutOldVal;
				}
			}
			else
			{
				ud.Text = decTimeoutOldVal.ToString();
				ud.Value =decTimeoutOldVal;
			}
			DDX_Text(bSave, ud,"[sio],timeout");
			// Whatever the control holds after the exchange becomes the fallback for the next
			// call.
			decTimeoutOldVal = ud.Value;

			// Retry 設定
			ud = (NumericUpDown)ControlGet("udRetry");
			if (ud.Text.Length < 4)
			{
				uint tempval;
				// Retry accepts 0 through 255, unlike timeout, which rejects 0.
				if (bSave == true && (!UInt32.TryParse(ud.Text, out tempval) || tempval > 255))
				{
					ud.Text = decRetryOldVal.ToString();
					ud.Value =decRetryOldVal;
				}
			}
			else
			{
				ud.Text = decRetryOldVal.ToString();
				ud.Value =decRetryOldVal;
			}
			DDX_Text(bSave, ud,"[sio],retry");
			decRetryOldVal = ud.Value;

			// TxWait 設定
			ud = (NumericUpDown)ControlGet("udTxWait");
			if (ud.Text.Length < 4)
			{
				uint tempval;
				// Tx wait uses the same 0 to 255 range; its fallback starts at 0 because the field
				// has no initializer.
				if (bSave == true && (!UInt32.TryParse(ud.Text, out tempval) || tempval > 255))
				{
					ud.Text = decTxWaitOldVal.ToString();
					ud.Value =decTxWaitOldVal;
				}
			}
			else
			{
				ud.Text = decTxWaitOldVal.ToString();
				ud.Value =decTxWaitOldVal;
			}
			DDX_Text(bSave, ud,"[sio],txwait");
			decTxWaitOldVal = ud.Value;

			// Always reports success, since invalid numeric input is corrected rather than
			// reported.
			return (0);
		}
	}
}
