/*
 * Builds a print-range screen at run time from an XML layout file. Each 項目 element fills one slot
 * of gudt項目Data and, where the item number has TextBoxes, places a labelled From/To pair on a
 * panel. Fkey elements caption the footer buttons. A button click or an F1–F12 press goes through
 * subFkey_Out, which raises Frmプリント範囲_Out only for a key that is both shown and enabled. OnLoad
 * applies those flags once, so callers set them before or during Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;
using Oracle.DataAccess.Client;

namespace TORNEVO
{
//================================================================================
//  機能      : frmTemplate
//  処理説明  : プリント範囲画面。範囲の項目は INI\NORVEVEX_FAX発注.xml から作る
//================================================================================
	public class frmTemplate : Form
	{
		/// <summary>
		/// One slot per item number from the XML; From and To are kept as numbers with slashes
		/// removed.
		/// </summary>
		public struct 項目Data
		{
			public int mintNoteFlag;
			public long mlngInitFrom;
			public long mlngInitTo;
			public string mstrMemo2;
		}

		/// <summary>
		/// The int is the function key number, 1–12.
		/// </summary>
		public delegate void Frmプリント範囲_OutEventHandler(int e);
		public event Frmプリント範囲_OutEventHandler Frmプリント範囲_Out;

		public CntHP CntHP = new CntHP();
		public CntFP CntFP = new CntFP();
		public ListView ListView1 = new ListView();
		public TextBox txt店舗From = new TextBox();
		public TextBox txt店舗To = new TextBox();
		public TextBox txt日付From = new TextBox();
		public TextBox txt日付To = new TextBox();
		public TextBox txt仕入先From = new TextBox();
		public TextBox txt仕入先To = new TextBox();
		public TextBox txt担当者From = new TextBox();
		public TextBox txt担当者To = new TextBox();
		public TextBox txt委託From = new TextBox();
		public TextBox txt委託To = new TextBox();
		public TextBox txtレポートFrom = new TextBox();
		public TextBox txtレポートTo = new TextBox();
		public TextBox txt年月日From = new TextBox();
		public TextBox txt年月日To = new TextBox();

		/// <summary>
		/// Indexed directly by the XML No attribute, so item numbers run 0–20; items absent from
		/// the XML keep zero and null.
		/// </summary>
		public 項目Data[] gudt項目Data = new 項目Data[21];
		public int gintSyohnTenpoLock;
		/// <summary>
		/// Indexed by key number; true enables that key's button and lets the key raise
		/// Frmプリント範囲_Out. All entries start false.
		/// </summary>
		public bool[] Fkey = new bool[14];

		public StarFax.AxSfwDoc AxSfwDoc1 = new StarFax.AxSfwDoc();
		public StarFax.AxSTARFAX AxSTARFAX1 = new StarFax.AxSTARFAX();

		private clsCommDB.mclsCommDB mobjCommDB;

		public frmTemplate(clsCommDB.mclsCommDB objCommDB, string strXmlPath)
		{
			XmlDocument xmlDoc = new XmlDocument();
			Panel pnlRange = new Panel();
			// Y position of the next shown range row: it starts at 8 and grows by 28 for each row
			// shown.
			int intTop = 8;

			mobjCommDB = objCommDB;
			// Load throws if the file is missing or not well-formed XML, so the form cannot be
			// built without a valid layout file.
			xmlDoc.Load(strXmlPath);

			//- 項目
			gintSyohnTenpoLock = (int)Conversion.Val(xmlDoc.DocumentElement.GetAttribute("SyohnTenpoLock"));
			// Only the first of the header's three names is set here; CntHP draws the names when
			// it paints.
			CntHP.mcntHP_NAME[0] = xmlDoc.DocumentElement.GetAttribute("Title");
			foreach (XmlElement xmlItem in xmlDoc.DocumentElement.SelectNodes("項目"))
			{
				// Conversion.Val reads the leading number and gives 0 for a missing attribute, so
				// an item without No lands in slot 0. A No above 20 throws
				// IndexOutOfRangeException.
				int intNo = (int)Conversion.Val(xmlItem.GetAttribute("No"));
				gudt項目Data[intNo].mintNoteFlag = (int)Conversion.Val(xmlItem.GetAttribute("NoteFlag"));
				// Slashes are removed before Val, so 12/05 becomes 1205; Val stops at characters
				// such as '-', so 12-05 would give 12.
				gudt項目Data[intNo].mlngInitFrom = (long)Conversion.Val(xmlItem.GetAttribute("From").Replace("/", ""));
				gudt項目Data[intNo].mlngInitTo = (long)Conversion.Val(xmlItem.GetAttribute("To").Replace("/", ""));
				gudt項目Data[intNo].mstrMemo2 = xmlItem.GetAttribute("Memo2");

				//- 表示 0:なし 1:From 2:From～To
				TextBox[] txtRange = fnc範囲TextBox(intNo);
				int intDisp = (int)Conversion.Val(xmlItem.GetAttribute("Disp"));
				if (txtRange != null)
				{
					// The TextBox keeps the text with its slashes, unlike mlngInitFrom.
					txtRange[0].Text = xmlItem.GetAttribute("From");
					txtRange[0].SetBounds(120, intTop, 120, 22);
					// Disp 0 hides both boxes and 2 shows both; 1, or any value above 2, shows
					// only From.
					txtRange[0].Visible = (intDisp > 0);
					txtRange[1].Text = xmlItem.GetAttribute("To");
					txtRange[1].SetBounds(270, intTop, 120, 22);
					txtRange[1].Visible = (intDisp == 2);
					// Hidden boxes are still added, so code can still read their Text.
					pnlRange.Controls.Add(txtRange[0]);
					pnlRange.Controls.Add(txtRange[1]);
					// Only shown rows get a label and advance intTop, so hidden items leave no
					// gap. Three shown items put rows at 8, 36 and 64 and leave intTop at 92.
					if (intDisp > 0)
					{
						Label lblName = new Label();
						lblName.Text = xmlItem.GetAttribute("Label");
						lblName.SetBounds(12, intTop + 3, 100, 20);
						pnlRange.Controls.Add(lblName);
						intTop = intTop + 28;
					}
				}
			}

			//- ファンクションキー
			foreach (XmlElement xmlKey in xmlDoc.DocumentElement.SelectNodes("Fkey"))
			{
				// No must be 1–12: mbtnF[0] is never created and the array ends at 12, so any
				// other number throws.
				int intKey = (int)Conversion.Val(xmlKey.GetAttribute("No"));
				CntFP.mbtnF[intKey].Text = "F" + intKey + " " + xmlKey.GetAttribute("Name");
			}
			// All twelve buttons are wired whether or not the XML named them; subFkey_Out decides
			// later whether a click does anything.
			for (int intKey = 1; intKey <= 12; intKey++)
			{
				CntFP.mbtnF[intKey].Click += mbtnF_Click;
			}

			//- 結果一覧
			ListView1.View = View.Details;
			ListView1.FullRowSelect = true;
			ListView1.Columns.Add("仕入先", 160);
			ListView1.Columns.Add("店舗", 120);
			ListView1.Columns.Add("発注日", 180);
			ListView1.Columns.Add("伝票番号", 180);
			ListView1.Columns.Add("担当者", 80);
			ListView1.Columns.Add("結果", 100);
			ListView1.Dock = DockStyle.Fill;

			// Continuing the three-row example, an intTop of 92 gives a 96-pixel panel.
			pnlRange.Height = intTop + 4;
			pnlRange.Dock = DockStyle.Top;
			// The order of adding matters for docking. CntFP and CntHP, added last, take the
			// bottom and top edges first. pnlRange then docks below the header, and ListView1,
			// added first, fills what remains.
			this.Controls.Add(ListView1);
			this.Controls.Add(pnlRange);
			this.Controls.Add(CntHP);
			this.Controls.Add(CntFP);
			this.ClientSize = new Size(980, 620);
			this.StartPosition = FormStartPosition.CenterScreen;
			// KeyPreview lets OnKeyDown see F1–F12 even while a TextBox or the list has focus.
			this.KeyPreview = true;
		}

		private TextBox[] fnc範囲TextBox(int intNo)
		{
			switch (intNo)
			{
				case 1:
					return new TextBox[] { txt店舗From, txt店舗To };
				case 3:
					return new TextBox[] { txt日付From, txt日付To };
				case 7:
					return new TextBox[] { txt仕入先From, txt仕入先To };
				case 11:
					return new TextBox[] { txt担当者From, txt担当者To };
				case 13:
					return new TextBox[] { txt委託From, txt委託To };
				case 14:
					return new TextBox[] { txtレポートFrom, txtレポートTo };
				case 20:
					return new TextBox[] { txt年月日From, txt年月日To };
			}
			return null;
		}

//================================================================================
//  機能      : OnLoad
//  処理説明  : Load（呼び出し側がキーを設定する）の後、キーを反映する
//================================================================================
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs after base.OnLoad so that values the Load handlers put into mcntFPintF_FUNC and
			// Fkey are applied. Any later change to those arrays needs another call to
			// subFkey_Function.
			subFkey_Function();
		}

//================================================================================
//  機能      : subFkey_Function
//  処理説明  : 出すキー（mcntFPintF_FUNC）と今使えるキー（Fkey）をボタンに反映
//================================================================================
		public void subFkey_Function()
		{
			for (int intKey = 1; intKey <= 12; intKey++)
			{
				// Showing (mcntFPintF_FUNC) and enabling (Fkey) are set independently, so a button
				// can be visible but greyed out. Both arrays start false, which hides every button
				// until they are set.
				CntFP.mbtnF[intKey].Visible = CntFP.mcntFPintF_FUNC[intKey];
				CntFP.mbtnF[intKey].Enabled = Fkey[intKey];
			}
		}

//================================================================================
//  機能      : subFkey_Out
//  処理説明  : 出していて使えるキーなら Frmプリント範囲_Out を発生させる
//================================================================================
		public void subFkey_Out(int intKey)
		{
			// A key needs both flags and at least one subscriber; otherwise the press or click is
			// dropped without notice.
			if (CntFP.mcntFPintF_FUNC[intKey] && Fkey[intKey] && Frmプリント範囲_Out != null)
			{
				Frmプリント範囲_Out(intKey);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys.F1 to Keys.F12 are consecutive values, so subtracting F1 and adding 1 maps F1
			// to 1 and F12 to 12.
			if (e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F12)
			{
				// The key is marked handled even when no event is raised, so the focused control
				// never also receives F1–F12.
				e.Handled = true;
				// 使用不可（Enabled = false）の間はボタンと同じくキーも受けない
				if (Enabled)
				{
					subFkey_Out(e.KeyCode - Keys.F1 + 1);
				}
			}
			base.OnKeyDown(e);
		}

		private void mbtnF_Click(object sender, EventArgs e)
		{
			// Each button's index in mbtnF equals its key number because the buttons sit at
			// indices 1–12, so a click follows the same path as the matching key.
			subFkey_Out(Array.IndexOf(CntFP.mbtnF, sender));
		}

//================================================================================
//  機能      : ExecuteNonQuery
//  処理説明  : 共通の接続で SQL を実行し、更新件数を戻す。エラーはログに出して -1
//================================================================================
		public int ExecuteNonQuery(string strSQL)
		{
			// Returns the affected row count. If the statement throws, it logs the SQL text
			// through mobjCommDB and returns -1; the exception message itself is not logged.
			try
			{
				OracleCommand cmdOracle = new OracleCommand();
				cmdOracle.CommandText = strSQL;
				cmdOracle.Connection = mobjCommDB.mcnnMate;
				return cmdOracle.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				mobjCommDB.psbログ出力ERR(mobjCommDB.mstrPGMID, strSQL);
				return -1;
			}
		}
	}

//================================================================================
//  機能      : CntHP
//  処理説明  : ヘッダー（mcntHP_NAME を並べて表示）
//================================================================================
	public class CntHP : Panel
	{
		/// <summary>
		/// string.Join writes a null entry as empty, so names left unset add only the full-width
		/// spacing.
		/// </summary>
		public string[] mcntHP_NAME = new string[3];
		private Font mfntName;

		public CntHP()
		{
			this.Dock = DockStyle.Top;
			this.Height = 36;
			this.BackColor = Color.Navy;
			mfntName = new Font(this.Font.FontFamily, 12, FontStyle.Bold);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Changing mcntHP_NAME does not repaint the header by itself; the new text appears at
			// the next paint.
			e.Graphics.DrawString(string.Join("　　", mcntHP_NAME), mfntName, Brushes.White, 10, 8);
		}
	}

//================================================================================
//  機能      : CntFP
//  処理説明  : フッター（ファンクションキー F1～F12、メッセージ、プログレスバー）
//================================================================================
	public class CntFP : Panel
	{
		public string mcntFPstrMsg = "";
		public int[] mcntFPintPbar = new int[2];
		/// <summary>
		/// Indexed by key number 1–12, like frmTemplate.Fkey; true shows that key's button.
		/// </summary>
		public bool[] mcntFPintF_FUNC = new bool[14];
		/// <summary>
		/// Index 0 stays null so that each index equals its key number.
		/// </summary>
		public Button[] mbtnF = new Button[13];

		private Label lblMsg = new Label();
		private ProgressBar pbrBar = new ProgressBar();

		public CntFP()
		{
			for (int intKey = 1; intKey <= 12; intKey++)
			{
				mbtnF[intKey] = new Button();
				mbtnF[intKey].Text = "F" + intKey;
				// Buttons are 78 pixels apart, with an extra 10 after every fourth. Key 5 sits at
				// 6 + 4×78 + 1×10 = 328, and key 12 at 6 + 11×78 + 2×10 = 884.
				mbtnF[intKey].SetBounds(6 + (intKey - 1) * 78 + ((intKey - 1) / 4) * 10, 4, 76, 34);
				this.Controls.Add(mbtnF[intKey]);
			}
			lblMsg.SetBounds(8, 44, 700, 22);
			pbrBar.SetBounds(720, 44, 250, 20);
			this.Controls.Add(lblMsg);
			this.Controls.Add(pbrBar);
			this.Dock = DockStyle.Bottom;
			this.Height = 70;
		}

//================================================================================
//  機能      : cntsubFP_Disp
//  処理説明  : 5:メッセージ 6:プログレスバー（[0] 最大値 [1] 値）を表示する
//================================================================================
		public void cntsubFP_Disp(int intNo)
		{
			// Numbers other than 5 and 6 do nothing; put the text or values into mcntFPstrMsg or
			// mcntFPintPbar before calling.
			if (intNo == 5)
			{
				lblMsg.Text = mcntFPstrMsg;
			}
			if (intNo == 6)
			{
				// Maximum is set first and the value clamped into 0..Maximum, so out-of-range
				// input never throws. With [0] = 100 and [1] = 150 the bar shows full at 100, and
				// a negative value shows 0.
				pbrBar.Maximum = Math.Max(mcntFPintPbar[0], 0);
				pbrBar.Value = Math.Min(Math.Max(mcntFPintPbar[1], 0), pbrBar.Maximum);
			}
		}
	}
}
