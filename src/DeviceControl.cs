/*
 * Edits one device address: a combo box holds the device prefix and a text box holds the rest of
 * the address. ControlInitialize fills the combo and m_Tbl, which maps a numeric type code to a
 * prefix, for the given group and model. DoDataExchange relies on m_Tbl to split addresses that
 * m_api parses and formats, and it reads or writes the full string under the "dev,address" key.
 * ControlInitialize has to run before DoDataExchange, because an empty m_Tbl makes every exchange
 * fail.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using ComSystem.BaseClasses.EditDriver;

namespace ComSystem.Drivers.YAS_MEMS
{
	public class DeviceControl : ComSystem.BaseClasses.EditDriver.DeviceControl
	{
		/// <summary> 
		/// 必要なデザイナ変数です。
		/// </summary>
        private System.ComponentModel.IContainer components;

		public DeviceControl()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();

			// m_Tbl starts empty here and is filled only by ControlInitialize; DoDataExchange
			// treats an empty table as not initialized.
			m_Tbl = new Hashtable();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DeviceControl));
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
			this.Name = "DeviceControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}

		#endregion

		/// <summary>
		///	指定デバイスに対するダイアログボックスを表示する。
		/// </summary>
		/// <param name="strGroup">グループ</param>
		/// <param name="usModel">モデル</param>
		/// <param name="strAddress">アドレス</param>
		public	override void	ControlInitialize(string strGroup, ushort usModel, string strAddress)
		{
			ComboBox	cDev;

			cDev = (ComboBox)ControlGet("ComboDeviceType");

			// A group other than these three adds nothing, which leaves m_Tbl empty, so
			// DoDataExchange returns uint.MaxValue.
			switch (strGroup)
			{
				case "guidsystemdevice":

					ControlShow ("BtnSep", false);

					// A model of zero gets the G-prefixed names, and any other model gets the
					// single-character names.
					if (usModel == 0)
					{
						cDev.Items.Add("GMW");
						m_Tbl[0] = "GMW";
					}
					else
					{
						cDev.Items.Add("4");
						m_Tbl[0] = "4";
					}

					break;


				case "guibitdevice":

					SetSeparator (".");

					if (usModel == 0)
					{
						cDev.Items.Add("GMB");
						// Type codes 128 and 160 resolve to the same prefix, so an address decoded
						// with either one shows the same combo entry.
						m_Tbl[128] = "GMB";
						m_Tbl[160] = "GMB";
						cDev.Items.Add("GIB");
						m_Tbl[129] = "GIB";
						m_Tbl[161] = "GIB";
						cDev.Items.Add("GMW");
						m_Tbl[0] = "GMW";
						cDev.Items.Add("GIW");
						m_Tbl[1] = "GIW";
						cDev.Items.Add("EGMB");
						m_Tbl[144] = "EGMB";
						cDev.Items.Add("EGIB");
						m_Tbl[145] = "EGIB";
					}
					else
					{
						cDev.Items.Add("0");
						m_Tbl[128] = "0";
						m_Tbl[160] = "0";
						cDev.Items.Add("1");
						m_Tbl[129] = "1";
						m_Tbl[161] = "1";
						cDev.Items.Add("D");
						m_Tbl[130] = "D";
						m_Tbl[162] = "D";
						// Only models whose last decimal digit is 1 get these extra prefixes. For
						// example, 21 % 10 == 1 adds X through Q and later 7, while 12 gets A in
						// place of 7.
						if ((usModel%10)==1)
						{
							cDev.Items.Add("X");
							m_Tbl[131] = "X";
							m_Tbl[163] = "X";
							cDev.Items.Add("Y");
							m_Tbl[132] = "Y";
							m_Tbl[164] = "Y";
							cDev.Items.Add("M");
							m_Tbl[133] = "M";
							m_Tbl[165] = "M";
							cDev.Items.Add("P");
							m_Tbl[134] = "P";
							m_Tbl[166] = "P";
							cDev.Items.Add("Q");
							m_Tbl[135] = "Q";
							m_Tbl[167] = "Q";
						}
						cDev.Items.Add("3");
						m_Tbl[1] = "3";
						cDev.Items.Add("4");
						m_Tbl[0] = "4";
						cDev.Items.Add("R");
						m_Tbl[2] = "R";
						if ((usModel%10)==1)
						{
							cDev.Items.Add("7");
							m_Tbl[3] = "7";
						}
						else
						{
							cDev.Items.Add("A");
							m_Tbl[4] = "A";
						}

					}

					break;

				// Fills the same codes and prefixes as the bit group, but hides the separator
				// button instead of setting a separator, and for model zero lists GMW before GMB.
				case "guiworddevice":

					ControlShow ("BtnSep", false);

					if (usModel == 0)
					{
						cDev.Items.Add("GMW");
						m_Tbl[0] = "GMW";
						cDev.Items.Add("GIW");
						m_Tbl[1] = "GIW";
						cDev.Items.Add("GMB");
						m_Tbl[128] = "GMB";
						m_Tbl[160] = "GMB";
						cDev.Items.Add("GIB");
						m_Tbl[129] = "GIB";
						m_Tbl[161] = "GIB";
						cDev.Items.Add("EGMB");
						m_Tbl[144] = "EGMB";
						cDev.Items.Add("EGIB");
						m_Tbl[145] = "EGIB";
					}
					else
					{
						cDev.Items.Add("0");
						m_Tbl[128] = "0";
						m_Tbl[160] = "0";
						cDev.Items.Add("1");
						m_Tbl[129] = "1";
						m_Tbl[161] = "1";
						cDev.Items.Add("D");
						m_Tbl[130] = "D";
						m_Tbl[162] = "D";
						if ((usModel%10)==1)
						{
							cDev.Items.Add("X");
							m_Tbl[131] = "X";
							m_Tbl[163] = "X";
							cDev.Items.Add("Y");
							m_Tbl[132] = "Y";
							m_Tbl[164] = "Y";
							cDev.Items.Add("M");
							m_Tbl[133] = "M";
							m_Tbl[165] = "M";
							cDev.Items.Add("P");
							m_Tbl[134] = "P";
							m_Tbl[166] = "P";
							cDev.Items.Add("Q");
							m_Tbl[135] = "Q";
							m_Tbl[167] = "Q";
						}
						cDev.Items.Add("3");
						m_Tbl[1] = "3";
						cDev.Items.Add("4");
						m_Tbl[0] = "4";
						cDev.Items.Add("R");
						m_Tbl[2] = "R";
						if ((usModel%10)==1)
						{
							cDev.Items.Add("7");
							m_Tbl[3] = "7";
						}
						else
						{
							cDev.Items.Add("A");
							m_Tbl[4] = "A";
						}

					}

					break;
			}
		}
		/// <summary>
		/// ダイアログボックスのコントロールに保存してあるデータをDDXで取り出す。
		///	デバイスアドレスの８桁の０は元の文字列に戻す。
		/// </summary>
		/// <param name="bSave">DDXのための機能を指定する。</param>
		/// <returns>戻り値</returns>
		public	override uint	DoDataExchange(bool bSave)
		{
			ComboBox cDev;
			TextBox tbA;

			cDev = (ComboBox)ControlGet("ComboDeviceType");
			tbA = (TextBox)ControlGet("EditAddress");
			// An empty table means no prefix could ever be matched, so the exchange fails at once.
			if (m_Tbl.Count==0)
			{
				return (uint.MaxValue);
			}

			try
			{
				// The model is read from m_api on each call; a value that does not convert throws
				// and falls to the catch.
				ushort	usModel = Convert.ToUInt16(m_api["dev,model"]);
				string strText;
				string strMask="0000000";

				// On save, the prefix, strMask and the typed address are joined, so prefix D and
				// address 100 give D0000000100. That string is then parsed and formatted back by
				// m_api, so the stored string is the API's own form.
				if (bSave)
				{
					// 変更
					bool bBit = false;
					string	strConType;
					byte[] bAddress = null;
					ushort	usType;

					// ビットデバイスは第3パラメータにtrueを指定
					strText = cDev.Text + strMask + tbA.Text;

					if (this.Group == "guibitdevice")
					{
						bBit = true;	// ビットデバイス
					}

					if (0 == m_api.StringToDeviceItem(usModel,strText,ref bAddress,bBit))
					{
						if (0 == m_api.DeviceItemToString(usModel,bAddress,ref strText,bBit))
						{
							// The type code is bytes 2 and 3 of the parsed address, low byte
							// first. For example, bytes 0x80 and 0x00 give 128, which is then
							// looked up in m_Tbl.
							usType = (ushort)(bAddress[2] | (bAddress[3]<<8));
							strConType = (string)m_Tbl[(int)usType];

							if ((strConType!=null) && (strConType!=""))
							{
								cDev.Text = strConType;
								// The address box gets only the text after the prefix, which
								// relies on the formatted string starting with the prefix found in
								// m_Tbl.
								tbA.Text = strText.Substring(strConType.Length);
								m_api["dev,address"] = strText;
								return (0);
							}
						}
					}
				}
				else
				{
					byte	bDevGroup;

					// bDevGroup selects which default address m_api supplies when the stored
					// address can't be shown.
					if (this.Group == "guidsystemdevice")
					{
						bDevGroup = 0;
					}
					else if (this.Group == "guibitdevice")
					{
						bDevGroup = 1;
					}
					else
					{
						bDevGroup = 2;
					}
					strText = (string) m_api["dev,address"]; 
					
					bool	bBit = false;
					string	strConType;
					byte[] bAddress = null;
					ushort	usType;

					// ビットデバイスは第3パラメータにtrueを指定
					
					if (this.Group == "guibitdevice")
					{
						bBit = true;	// ビットデバイス
					}

					if (0 == m_api.StringToDeviceItem(usModel,strText,ref bAddress,bBit))
					{
						m_api.DeviceItemToString(usModel,bAddress,ref strText,bBit);
						usType = (ushort)(bAddress[2] | (bAddress[3]<<8));
						strConType = (string)m_Tbl[(int)usType];

						if ((strConType!=null) && (strConType!=""))
						{
							cDev.Text ="";
							cDev.Text = strConType;
							tbA.Text = strText.Substring(strConType.Length);
							m_api["dev,address"] = strText;
							return (0);
						}
					}

					// If the stored address fails to parse or its type has no prefix here, a
					// default address for the group is written to dev,address and the load runs
					// again with it.
					if (0 == m_api.GetDefaultAddress(usModel, bDevGroup, ref bAddress))
					{
						if (0 == m_api.DeviceItemToString(usModel, bAddress,ref strText,bBit))
						{
							m_api["dev,address"] = strText;
							return	DoDataExchange( bSave );
						}
					}
				}
			}
			catch {
				// Any exception from the API calls, casts or Substring returns the same failure
				// code as a failed parse.
				return (uint.MaxValue);
			}

			// Reached when parsing, formatting or the prefix lookup fails on save, or when no
			// default address can be made on load.
			return (uint.MaxValue);
		}
	}
}
