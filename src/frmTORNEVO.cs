/*
 * Runs a purchase-order FAX job. A borderless, see-through host form loads shared settings, opens
 * a range-entry dialog (frmTemplate) and handles that dialog's function keys. F12 reads HACYU
 * order lines through MakeSQL and GetToDataTable (only unsent ones unless /DEBUG is given) and
 * splits them by store and supplier. For each store and supplier, SendFax lays the lines out into
 * a report table, exports it to TIFF and passes it to StarFax for conversion and sending, and
 * UpDate_SendDate then stamps SENDDATE on the sent slips. The methods share state through the
 * dialog's events, the command-line range fields and the modTORNEVO tables: gdtbTable holds query
 * results and gdtbTableMain holds the report layout, and each step overwrites what the step before
 * left there. With ten numeric arguments the same path runs unattended: the dialog's Shown event
 * fills the range boxes, starts F12 processing and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.Export.Image.Tiff;
using GrapeCity.ActiveReports.Export.Image.Tiff.Section;
using Microsoft.VisualBasic;
using TORNEVO.My;
using Oracle.DataAccess.Client;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace TORNEVO
{
	[DesignerGenerated()]
	public class frmTORNEVO : System.Windows.Forms.Form
	{
		// フォームはコンポーネント一覧に後処理を実行するために dispose をオーバーライドします。
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				// The base class is disposed in finally, so the form's own resources are released
				// even if disposing the designer components throws.
				base.Dispose(disposing);
			}
		}

		// Windows フォーム デザイナで必要です。
		private System.ComponentModel.IContainer components;

		//メモ: 以下のプロシージャは Windows フォーム デザイナで必要です。
		//Windows フォーム デザイナを使用して変更できます。
		//コード エディタを使って変更しないでください。
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.TiffExport1 = new GrapeCity.ActiveReports.Export.Image.Tiff.Section.TiffExport();
			this.SuspendLayout();
			//
			//TiffExport1
			//
			this.TiffExport1.Dither = false;
			//
			//frmMT0204
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(115, 26);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmMT0204";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Writes the rendered report pages to the TIFF file in SendFax. InitializeComponent turns
		/// its dithering off.
		/// </summary>
		internal virtual TiffExport TiffExport1 {get;[MethodImpl(MethodImplOptions.Synchronized)]set;}

		/// <summary>
		/// Range values from the command line, filled in Load only for unattended runs.
		/// gFrmプリント範囲_ShownGo treats 0 as "not given" and then leaves that dialog box at its own
		/// value.
		/// </summary>
		public int gintTenpoFrom;
		public int gintTenpoTo;
		/// <summary>
		/// The HDate pair goes to the 日付 boxes, the NDate pair to the 年月日 boxes and the DENP pair
		/// to the レポート boxes.
		/// </summary>
		public int gintHDateFrom;
		public int gintHDateTo;
		public int gintNDateFrom;

		public int gintNDateTo;
		public int gintSiireFrom;
		public int gintSiireTo;
		public int gintDENPFrom;
		public int gintDENPTo;

		/// <summary>
		/// A value of 1 marks an unattended run. It makes the dialog's Shown event start F12
		/// processing and makes the F12 branch close the dialog when it is done.
		/// </summary>
		public int gintAutoExec;
		/// <summary>
		/// Every command-line argument, with the program path at index 0.
		/// </summary>
		public string[] param;

		/// <summary>
		/// Bind parameters collected by SqlParam while MakeSQL builds a query. GetToDataTable moves
		/// them onto its command and empties the list, so they only ever belong to the most recent
		/// MakeSQL call.
		/// </summary>
		private List<OracleParameter> mlstSqlParam = new List<OracleParameter>();

        private frmTemplate _mFrmプリント範囲;
        /// <summary>
        /// Setting this property unhooks the old instance's Load, Frmプリント範囲_Out and Shown handlers
        /// before hooking the new instance, so a replaced dialog no longer calls into this form.
        /// Only assignments through the property connect the handlers; writing the field does not.
        /// </summary>
        private frmTemplate mFrmプリント範囲
        {
            get
            {
                return _mFrmプリント範囲;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_mFrmプリント範囲 != null)
                {
                    _mFrmプリント範囲.Load -= mFrmプリント範囲_Load;
                    _mFrmプリント範囲.Frmプリント範囲_Out -= mFrmプリント範囲_Out;
                    _mFrmプリント範囲.Shown -= mFrmプリント範囲_Shown;
                }
                _mFrmプリント範囲 = value;
                if (_mFrmプリント範囲 != null)
                {
                    _mFrmプリント範囲.Load += mFrmプリント範囲_Load;
                    _mFrmプリント範囲.Frmプリント範囲_Out += mFrmプリント範囲_Out;
                    _mFrmプリント範囲.Shown += mFrmプリント範囲_Shown;
                }
            }
        }

		/// <summary>
		/// Handlers are attached before InitializeComponent. Load then prepares the settings and
		/// the dialog, and Shown opens the dialog.
		/// </summary>
		public frmTORNEVO()
		{
            Load += frmTORNEVO_Load;
            Shown += frmTORNEVO_Shown;
			InitializeComponent();
		}

//================================================================================
//  機能      : フォーム Loadメソッド
//  処理説明  : 共通処理の初期処理
//================================================================================
		private void frmTORNEVO_Load(object sender, System.EventArgs e)
		{
			int intCNT;
			string retXml;
			string strERR_MSG = "";

			// Settings file that is handed to the dialog constructed further down.
			retXml = Application.StartupPath + "\\INI\\NORVEVEX_FAX発注.xml";

			// The shared database object is created and started only once. If it already exists,
			// only its path and program ID are refreshed.
			if (modTORNEVO.gobjCommDB == null)
			{
				modTORNEVO.gobjCommDB = new clsCommDB.mclsCommDB();
				modTORNEVO.gobjCommDB.mstrPATH = Application.StartupPath;
				modTORNEVO.gobjCommDB.mstrPGMID = modTORNEVO.gstrPGMID;

				// If the common start-up fails, the process exits with code 0 after the message.
				// As a result, nothing below runs without a started gobjCommDB.
				if (modTORNEVO.gobjCommDB.pfc共通開始() == false)
				{
					strERR_MSG = "プログラム開始できませんでした。強制終了いたします。";
					System.Windows.Forms.MessageBox.Show(strERR_MSG, "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					Environment.Exit(0);
				}
			}
			else
			{
				modTORNEVO.gobjCommDB.mstrPATH = Application.StartupPath;
				modTORNEVO.gobjCommDB.mstrPGMID = modTORNEVO.gstrPGMID;
			}

			//初期設定
			modTORNEVO.gintIni会社 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml会社);
			// Starting with the company value just above, these lines copy the XML settings into
			// modTORNEVO globals. Conversions.ToInteger, ToLong and ToBoolean throw if a setting
			// cannot be converted.
			modTORNEVO.gintIni店舗 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml店舗);
			modTORNEVO.gstrIni名称 = modTORNEVO.gobjCommDB.Xml初期設定.Xml名称;
			modTORNEVO.gintIni端末 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml端末);
			modTORNEVO.gstrIni端末名称 = modTORNEVO.gobjCommDB.Xml初期設定.Xml端末名称;
			modTORNEVO.glngIni担当者 = Conversions.ToLong(modTORNEVO.gobjCommDB.Xml初期設定.Xml担当者);
			modTORNEVO.gintInt複数起動 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml複数起動);
			modTORNEVO.gstrIniオラクル = modTORNEVO.gobjCommDB.Xml初期設定.Xmlオラクル;
			modTORNEVO.gstrIniCSV_READ_PATH = modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_READ_PATH;
			modTORNEVO.gstrIniCSV_READ_PATHLast = modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_READ_PATHLast;
			modTORNEVO.gintIniCSV_READ_Last = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_READ_Last);
			modTORNEVO.gstrIniCSV_WRITE_PATH = modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_WRITE_PATH;
			modTORNEVO.gstrIniCSV_WRITE_PATHLast = modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_WRITE_PATHLast;
			modTORNEVO.gintIniCSV_WRITE_Last = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlCSV_WRITE_Last);
			modTORNEVO.gstrIniEXCEL_PATH = modTORNEVO.gobjCommDB.Xml初期設定.XmlEXCEL_PATH;
			modTORNEVO.gstrIniPDF_PATH = modTORNEVO.gobjCommDB.Xml初期設定.XmlPDF_PATH;
			modTORNEVO.gstrIniLOG_PATH = modTORNEVO.gobjCommDB.Xml初期設定.XmlLOG_PATH;
			modTORNEVO.gstrIniLOG = modTORNEVO.gobjCommDB.Xml初期設定.XmlLOG;
			modTORNEVO.gintIni端末Level = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml端末Level);
			modTORNEVO.gintIni担当Level = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml担当Level);
			modTORNEVO.gintIniメンテMode = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlメンテMode);
			modTORNEVO.gblnIni実行chk = Conversions.ToBoolean(modTORNEVO.gobjCommDB.Xml初期設定.Xml実行チェック);
			modTORNEVO.gintIniSuperPassWord = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlSuperPassWord);
			modTORNEVO.gintIniPrintNo = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlPrintNo);
			modTORNEVO.gintIni検索 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml検索);
			modTORNEVO.gintIni処理店舗 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml処理店舗);
			modTORNEVO.gintIni週開始曜日 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml週開始曜日);
			modTORNEVO.gstrIniプリンター = modTORNEVO.gobjCommDB.Xml初期設定.Xmlプリンター;
			modTORNEVO.gintIni合計検証 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml合計検証);
			modTORNEVO.gintIni複数実行 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml複数実行);
			modTORNEVO.gintIni履歴実行 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml履歴実行);
			modTORNEVO.gintIniMATE = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.XmlMATE);
			modTORNEVO.gintIni発仕分配 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml発仕分配);
            modTORNEVO.gintIni伝票変更Pass = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml伝票変更Pass);
            modTORNEVO.gintIni伝票削除Pass = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml伝票削除Pass);
			modTORNEVO.gintIni下代表示 = Conversions.ToInteger(modTORNEVO.gobjCommDB.Xml初期設定.Xml下代表示);

			// The dialog is kept both in the module global, which other methods read directly, and
			// in mFrmプリント範囲, whose setter attaches this form's handlers. Both refer to the same
			// instance.
			modTORNEVO.gFrmプリント範囲 = new frmTemplate(modTORNEVO.gobjCommDB, retXml);
			this.mFrmプリント範囲 = modTORNEVO.gFrmプリント範囲;
			{
				// Header slots 1 and 2 receive the program ID and "Ver " plus this assembly's
				// product version. The dialog caption is set to a single space.
				modTORNEVO.gFrmプリント範囲.CntHP.mcntHP_NAME[1] = modTORNEVO.gstrPGMID;
				modTORNEVO.gFrmプリント範囲.CntHP.mcntHP_NAME[2] = "Ver " + this.ProductVersion;
				modTORNEVO.gFrmプリント範囲.Text = " ";
			}

            param = Environment.GetCommandLineArgs();
            // Every argument is logged before any is parsed, including index 0, the program path.
            for (intCNT = 0; intCNT <= param.Length - 1; intCNT++)
            {
                modTORNEVO.gobjCommDB.psbログ出力("取得パラメータ : " + param[intCNT]);
            }

            // Ten integer arguments after the program path switch to an unattended run. A
            // non-integer among them makes Convert throw.
            if (param.Length > 10)
            {
                //自動実行 パラメータ10個 範囲指定
                gintAutoExec = 1;
                // Arguments 1 to 10 map in From/To pairs onto the store, 日付, 年月日, supplier and
                // レポート ranges. Any arguments past index 10 are ignored.
                gintTenpoFrom = Convert.ToInt32(param[1]);
                gintTenpoTo = Convert.ToInt32(param[2]);
                gintHDateFrom = Convert.ToInt32(param[3]);
                gintHDateTo = Convert.ToInt32(param[4]);
                gintNDateFrom = Convert.ToInt32(param[5]);
                gintNDateTo = Convert.ToInt32(param[6]);
                gintSiireFrom = Convert.ToInt32(param[7]);
                gintSiireTo = Convert.ToInt32(param[8]);
                gintDENPFrom = Convert.ToInt32(param[9]);
                gintDENPTo = Convert.ToInt32(param[10]);
            }
		}

		private void frmTORNEVO_Shown(object sender, EventArgs e)
		{
            // The ShownGo handler must be attached before ShowDialog. The dialog's Shown event,
            // raised inside ShowDialog, fires ShownGo through mFrmプリント範囲_Shown, and without the
            // handler the command-line values would never reach the dialog.
            Frmプリント範囲_ShownGo += gFrmプリント範囲_ShownGo;

            // ShowDialog blocks this method until the dialog is closed.
            modTORNEVO.gFrmプリント範囲.ShowDialog();

            // In an unattended run, the dialog returns only after F12 has closed it.
            if (gintAutoExec == 1)
            {
                Close();
            }

            // Both paths reach this line, so the host form closes once the dialog is gone, whether
            // or not the run was unattended.
            this.Close();
		}

        /// <summary>
        /// Raised at the end of mFrmプリント範囲_Shown, after the SNAME lookups, so the handler runs
        /// against a dialog that has already loaded and been shown.
        /// </summary>
        public event Frmプリント範囲_ShownGoEventHandler Frmプリント範囲_ShownGo;

        public delegate void Frmプリント範囲_ShownGoEventHandler();
        /// <summary>
        /// Copies each nonzero command-line range value into its dialog box as decimal text. For
        /// example, gintTenpoFrom 12 sets txt店舗From to "12", while 0 keeps whatever the dialog had.
        /// In an interactive run every field is 0, so nothing changes.
        /// </summary>
        public void gFrmプリント範囲_ShownGo()
		{
			frmTemplate Frmプリント範囲 = modTORNEVO.gFrmプリント範囲;

			if (gintTenpoFrom != 0)
			{
                Frmプリント範囲.txt店舗From.Text = Convert.ToString(gintTenpoFrom);
            }
			if (gintTenpoTo != 0)
			{
                Frmプリント範囲.txt店舗To.Text = Convert.ToString(gintTenpoTo);
            }
			if (gintHDateFrom != 0)
			{
                Frmプリント範囲.txt日付From.Text = Convert.ToString(gintHDateFrom);
            }
			if (gintHDateTo != 0)
			{
                Frmプリント範囲.txt日付To.Text = Convert.ToString(gintHDateTo);
            }
			if (gintNDateFrom != 0)
			{
                Frmプリント範囲.txt年月日From.Text = Convert.ToString(gintNDateFrom);
            }
			if (gintNDateTo != 0)
			{
                Frmプリント範囲.txt年月日To.Text = Convert.ToString(gintNDateTo);
            }
			if (gintSiireFrom != 0)
			{
                Frmプリント範囲.txt仕入先From.Text = Convert.ToString(gintSiireFrom);
            }
			if (gintSiireTo != 0)
			{
                Frmプリント範囲.txt仕入先To.Text = Convert.ToString(gintSiireTo);
            }
			if (gintDENPFrom != 0)
			{
                Frmプリント範囲.txtレポートFrom.Text = Convert.ToString(gintDENPFrom);
            }
			if (gintDENPTo != 0)
			{
                Frmプリント範囲.txtレポートTo.Text = Convert.ToString(gintDENPTo);
            }

			// The F12 branch runs synchronously inside the dialog's Shown handler and uses the box
			// values just set above.
			if (gintAutoExec == 1)
			{
                //自動実行時は発注実行
                mFrmプリント範囲_Out(12);
            }
		}

		/// <summary>
		/// Per-key data passed from Execute to UpDate_SendDate and AddListView. strSdateDenp uses
		/// the S_DATE + DENP layout built in Execute.
		/// </summary>
		private struct MailInfo
		{
			public string strFileName;
			public string strMailAddr;
			public string strSiireNM;
			public string strTenpoNM;
			public int intTenpo;
			public int intSiire;
			/// <summary>
			/// Holds one 16-digit entry per slip, eight digits of S_DATE followed by eight of DENP,
			/// and each entry ends in '/'. Two slips therefore give 34 characters ending in '/'.
			/// </summary>
			public string strSdateDenp;

			/// <summary>
			/// Resets every field to empty text or 0. Execute does not call it; it overwrites the
			/// fields it uses for each key.
			/// </summary>
			public void Clear()
			{
				this.strFileName = "";
				this.strMailAddr = "";
				this.strSiireNM = "";
				this.strTenpoNM = "";
				this.intTenpo = 0;
				this.intSiire = 0;
				this.strSdateDenp = "";
			}
		}

		/// <summary>
		/// Sends one FAX per store-and-supplier pair found in dtbTable and records each result in
		/// the dialog's ListView. Returns -1 when the StarFax check fails and 0 otherwise, whatever
		/// the individual sends returned; per-pair failures appear only in the list and in the
		/// logs.
		/// </summary>
		private int Execute(DataTable dtbTable)
		{
			int intRet;
			int intR;
			List<String> lstKEY;
			string strTS;
			string strTP;
			string strB;
			string strERR_MSG = "";
			intRet = 0;
			// Buffer passed by reference for CheckStarFax to fill with the StarFax send folder.
			// SendFax later writes its .SFD files into that folder.
			string strFaxInfo = new string('\0', 261);

            strERR_MSG = CheckStarFax(ref strFaxInfo);      //StarFaxのﾁｪｯｸ等

			if (strERR_MSG != "")
			{
				System.Windows.Forms.MessageBox.Show(strERR_MSG, "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
				return -1;
			}
			//--------------------------------
			//ListViewのｸﾘｱ

			mFrmプリント範囲.CntFP.mcntFPstrMsg = "ＦＡＸデータの作成中です　・・・　";
			mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
			mFrmプリント範囲.CntFP.Refresh();

			// Clears the previous run's rows and the sorter, so rows appear in the order the keys
			// are processed.
			mFrmプリント範囲.ListView1.Items.Clear();
			mFrmプリント範囲.ListView1.ListViewItemSorter = null;
			//店舗＋仕入先のキーを配列に格納---
			lstKEY = new List<string>();
			strTP = "";
			strTS = "";
			strB = "";

			MailInfo udtMailInfo = default(MailInfo);
			int iRetUpDate = 0;
			// Keys must be collected before the sending loop, because GetPrintData refills
			// modTORNEVO.gdtbTable, which is the same table that is passed in here.
			foreach (DataRow row in dtbTable.Rows)
			{
				// The store padded to 5 digits and the supplier padded to 6 give an 11-character
				// key. For example, store 12 with supplier 345 gives "00012000345".
				strTP = row["TENPO"].ToString().PadLeft(5, '0') + row["SIIRE"].ToString().PadLeft(6, '0');
				// Only consecutive duplicates are dropped. That is enough because MakeSQL orders
				// the rows by TENPO, then SIIRE.
				if (strTS != strTP)
				{
					lstKEY.Add(strTP);
				}
				strTS = strTP;
			}

			mFrmプリント範囲.CntFP.mcntFPstrMsg = "ＦＡＸデータの作成中です　・・・　";
			mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
			// The bar maximum is the last key index. With three keys it is 2, and the loop sets
			// the position to 0, 1 and 2.
			mFrmプリント範囲.CntFP.mcntFPintPbar[0] = lstKEY.Count - 1;
			mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
			mFrmプリント範囲.CntFP.Refresh();
			mFrmプリント範囲.CntFP.Refresh();

			intR = 0;
			foreach (string strKEY in lstKEY)
			{
				intR = intR + 1;
				// Reloads gdtbTable with only this pair's rows, under the dialog's other filters.
				// A key whose query now returns nothing is skipped and gets no list row.
				if (GetPrintData(ref modTORNEVO.gdtbTable, strKEY) > 0)
				{
					strTP = "";
					strTS = "";
					strB = "";

					// Collects the distinct S_DATE+DENP pairs. Rows come sorted by S_DATE, DENP
					// and GYO, so the lines of one slip are adjacent and add a single entry.
					foreach (DataRow row2 in modTORNEVO.gdtbTable.Rows)
					{
						strTP = row2["S_DATE"].ToString().PadLeft(8, '0') + row2["DENP"].ToString().PadLeft(8, '0');
						if (strTS != strTP)
						{
							strB = strB + strTP + "/";			// S_DATE + DENP
						}
						strTS = strTP;
					}

					udtMailInfo.strFileName = "";
					udtMailInfo.strMailAddr = "";
					// Names are taken from the first row. Every reloaded row has the same store
					// and supplier, so any row would give the same names.
					udtMailInfo.strSiireNM = modTORNEVO.gdtbTable.Rows[0]["SIIRE_NM"].ToString();
					udtMailInfo.strTenpoNM = modTORNEVO.gdtbTable.Rows[0]["TENPO_NM"].ToString();
					// These offsets undo the key's padding above: characters 0-4 hold the store
					// and characters 5-10 hold the supplier. Converting to int drops the leading
					// zeros, so "00012000345" gives 12 and 345.
					udtMailInfo.intTenpo = Convert.ToInt32(strKEY.Substring(0, 5));
					udtMailInfo.intSiire = Convert.ToInt32(strKEY.Substring(5, 6));
					udtMailInfo.strSdateDenp = strB;		// S_DATE + DENP


                    iRetUpDate = 0;
                    // SendFax reads gdtbTable, which now holds only this pair, and returns 0 when
                    // StarFax accepted the job.
                    intRet = SendFax(strFaxInfo);

                    // SENDDATE is stamped only after a successful send. A failed pair therefore
                    // stays unsent and is picked up again by the next run's SENDDATE = 0 filter.
                    if (intRet == 0)
                    {
                        //SENDDATEの書込み
                        iRetUpDate = UpDate_SendDate(udtMailInfo);
                        if (iRetUpDate < 0)
                        {
                            strERR_MSG = "発注完了の処理（SENDDATEの更新）に失敗したデータがあります。";
                        }
                    }
                    else
                    {
                        modTORNEVO.gobjCommDB.psbログ出力ERR_LOG(modTORNEVO.gstrPGMID, "FAXﾌｧｲﾙ 店舗/仕入先 : " + strKEY + "  の作成に失敗しました");
                    }

                    // A list row is added for every pair that had data, whether the send succeeded
                    // or not.
                    AddListView(intRet, udtMailInfo, iRetUpDate);

					mFrmプリント範囲.CntFP.mcntFPintPbar[1] = intR - 1;
					mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
					mFrmプリント範囲.CntFP.Refresh();

				}
			}

			// Once all pairs are done, the final message and a full bar replace the per-key
			// progress.
			mFrmプリント範囲.CntFP.mcntFPstrMsg = "ＦＡＸデータを作成しました。スターＦＡＸで確認出来ます。";
			mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
			mFrmプリント範囲.CntFP.mcntFPintPbar[1] = lstKEY.Count - 1;
			mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
			mFrmプリント範囲.CntFP.Refresh();

			return 0;

		}

		/// <summary>
		/// Fills strFilePath with the StarFax send folder and makes sure StarFax is running,
		/// starting it when MonStatus reports 0. Returns "" on success, or otherwise the message
		/// for the caller to show; the ref string is the caller's buffer.
		/// </summary>
		private string CheckStarFax(ref string strFilePath)
		{
			string strRtn = "";

			//	'送信作業フォルダを取得
			mFrmプリント範囲.AxSfwDoc1.GetStarFaxSendFolder(ref strFilePath);

			if (strFilePath == "")
			{
				strRtn = "送信作業フォルダを取得出来ませんでした。" + "\r\n　　    " + "処理を中止します。";
				return strRtn;
			}

			//	'スターFAXのステータスを取得（起動しているか？）
			if (mFrmプリント範囲.AxSTARFAX1.MonStatus() == 0)
			{
				// Any nonzero MonExec result is treated as a failed start. After a start, DoEvents
				// lets pending window messages run before the caller continues.
				if (mFrmプリント範囲.AxSTARFAX1.MonExec(5) != 0)
				{
					strRtn = "スターＦＡＸの起動に失敗しました。" + "\r\n　　     " + "処理を中止します。";
					return strRtn;
				}
                System.Windows.Forms.Application.DoEvents();
			}

            return strRtn;
		}

        /// <summary>
        /// Builds the report table for the rows now in gdtbTable, renders it to a TIFF, converts it
        /// into StarFax's file format in strFilePath and sends it to the number in FAX_TO. Returns
        /// -1 if the TIFF is not found after export, otherwise the conversion result, or
        /// FaxSendEx's result when the conversion returned 0. gdtbTable must hold at least one row,
        /// because row 0 seeds the grouping and supplies the destination.
        /// </summary>
        private int SendFax(string strFilePath)
        {
            GrapeCity.ActiveReports.SectionReport rpt = null;
            DataRow row;
            DataRow rowSave;
            DataRow findTR;
            string strResFileName;
            // These values are passed unchanged to ConvertStarFaxFile further down.
            Int16 iAngle = 0;
            Int16 iSheetSize = 0;
            Int16 iBackColor = 0;
            Int16 iCoverType = 1;
            Int32 iRetVal = -1;

            string strTelNo;
            string strMessage = "";
            int intCnt;

            int intDenp = 0;
            int intB;

            long lngS_DATE = 0;

            long lngSIIRE = 0;

            long lngTENPO;

            long lngKOSU = 0;
            decimal intUKIN = 0;

            string strPATH;

            // intGrp numbers groups of four report rows and intB counts rows in the current group.
            // intNO counts source rows, and intNO_save holds the NO of the last slip row so that
            // Find can locate that row again.
            int intGrp = 0;
            int intNO = 0;

            int intNO_save = 1;
            //---
            DataColumn[] cols;

            // The file name is the current time to the second. An existing file with that name is
            // deleted first, so two calls within one second reuse the same name.
            strPATH = Application.StartupPath + "\\FAX\\" + DateAndTime.Now.ToString("yyyyMMddHHmmss") + ".Tiff";  //ﾌｧｲﾙ名は日付

            if (My.MyProject.Computer.FileSystem.FileExists(strPATH) == true)
            {
                My.MyProject.Computer.FileSystem.DeleteFile(strPATH);
            }

            //Mainﾃｰﾌﾞﾙ
            modTORNEVO.gdtbTableMain.PrimaryKey = null;
            modTORNEVO.gdtbTableMain.Clear();
            modTORNEVO.gdtbTableMain.Columns.Clear();

            // The six key columns identify one slip row of the report. This lets Find return the
            // row that a following line of the same slip belongs to.
            cols = new DataColumn[6];
            cols[0] = modTORNEVO.gdtbTableMain.Columns.Add("NO", typeof(string));
            cols[1] = modTORNEVO.gdtbTableMain.Columns.Add("GRP", typeof(string));
            cols[2] = modTORNEVO.gdtbTableMain.Columns.Add("TENPO", typeof(string));
            cols[3] = modTORNEVO.gdtbTableMain.Columns.Add("DENP", typeof(string));
            cols[4] = modTORNEVO.gdtbTableMain.Columns.Add("SIIRE", typeof(string));
            cols[5] = modTORNEVO.gdtbTableMain.Columns.Add("S_DATE", typeof(string));
            modTORNEVO.gdtbTableMain.PrimaryKey = cols;
            modTORNEVO.gdtbTableMain.Columns.Add("SIIRE_NM", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TENPO_NM", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TANTO_NM", typeof(string));
            // GYO, HINBAN, JAN_NM, KOSU, UKIN, UKEI and TEKIYO each have slots 1 to 6 for the
            // lines of one slip. A continuation line's GYO value picks its slot, so that value
            // must lie in 1 to 6 or the column lookup throws.
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("GYO_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKEI_6", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_2", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_3", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_4", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_5", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_6", typeof(string));
            // Per-slip totals of the quantities and of the truncated UKIN x KOSU amounts.
            modTORNEVO.gdtbTableMain.Columns.Add("KOSU_SUM", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("UKIN_SUM", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("NDATE", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("FAX", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("TEL", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("FAX_TO", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("ADDRESS1", typeof(string));
            modTORNEVO.gdtbTableMain.Columns.Add("ADDRESS2", typeof(string));


            intGrp = 0;
            intB = 0;
            intNO = 0;

            rowSave = null;
            lngKOSU = 0;
            intUKIN = 0;

            // The trackers start from row 0, so the first row is not treated as a change of store,
            // supplier or date.
            lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["TENPO"]);
            intDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[0]["DENP"]);

            lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["SIIRE"]);
            lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["S_DATE"]);

            intNO_save = 1;

            for (intCnt = 0; intCnt <= modTORNEVO.gdtbTable.Rows.Count - 1; intCnt++)
            {
                // NO advances for every source row, continuation lines included, so slip-row NOs
                // are not consecutive. For example, a three-line slip takes NO 1 and the next slip
                // gets NO 4.
                intNO = intNO + 1;
                // Looks for the slip row built for this slip in the current group. A hit means
                // this source row is another line of that slip.
                findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] { intNO_save, intGrp, modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"], modTORNEVO.gdtbTable.Rows[intCnt]["DENP"], modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"], modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]});//'検索

                if (findTR == null)
                {
             
                    // A change of store, supplier or S_DATE starts a new block. A new DENP alone
                    // does not, so slips with the same store, supplier and date share groups.
                    if ((Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]) != lngTENPO) | (Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]) != lngSIIRE) | (Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]) != lngS_DATE))
                                {					//「空」の明細行を挿入

                            
                        // Pads the finished block with blank slip rows until its group holds four.
                        // For example, after two slips intB is 2 and two blank rows are added.
                        // rowSave is already set here, because intB above 0 means a slip row has
                        // been added.
                        while (intB % 4 > 0)
                        {
                                    //	'検索
                            findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] { intGrp, lngTENPO, 0, lngSIIRE, lngS_DATE, modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"] });
                            if (findTR == null)
                            {
                                        //''取引先、明細名がNULLのDataRowを作る
                                row = modTORNEVO.gdtbTableMain.NewRow();
                                // Blank rows carry the previous slip's names and contact fields,
                                // but TENPO and DENP are 0 and they have no lines.
                                row["NO"] = intNO;
                                row["GRP"] = intGrp;
                                row["TENPO"] = 0;
                                row["DENP"] = 0;
                                row["SIIRE"] = lngSIIRE;
                                row["S_DATE"] = lngS_DATE;
                                row["SIIRE_NM"] = rowSave["SIIRE_NM"];
                                row["TENPO_NM"] = rowSave["TENPO_NM"];
                                row["FAX"] = rowSave["FAX"];
                                row["TEL"] = rowSave["TEL"];
                                row["FAX_TO"] = rowSave["FAX_TO"];
                                row["ADDRESS1"] = rowSave["ADDRESS1"];
                                row["ADDRESS2"] = rowSave["ADDRESS2"];
                                modTORNEVO.gdtbTableMain.Rows.Add(row);
                                intNO = intNO + 1;
                                intB = intB + 1;
                            }
                        }

                        lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]);
                        intDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[intCnt]["DENP"]);
                        lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]);
                        lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]);
                        // intNO_save moves to the new NO so that the Find at the top of the loop no longer
                        // matches rows of the previous group.
                        intNO_save = intNO;
                    }

                                            //==== １トランザクション目はここから
                    lngKOSU = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]);
                    // The running totals restart with this slip's first line. UKIN x KOSU is
                    // truncated toward zero, so 120.5 x 3 = 361.5 becomes 361.
                    intUKIN = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));

                    row = modTORNEVO.gdtbTableMain.NewRow();


                    // When the group is full, or nothing has been added yet, this slip row opens
                    // the next group number. GRP starts at 1 here because intGrp starts at 0.
                    if (intB % 4 == 0)
                    {
                        intGrp = intGrp + 1;
                        intB = 0;
                    }
                    row["SIIRE"] = modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"];
                    row["SIIRE_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE_NM"];
                    row["TENPO_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["TENPO_NM"];
                    row["FAX"] = modTORNEVO.gdtbTable.Rows[intCnt]["FAX"];
                    row["TEL"] = modTORNEVO.gdtbTable.Rows[intCnt]["TEL"];
                    row["FAX_TO"] = modTORNEVO.gdtbTable.Rows[intCnt]["FAX_TO"];
                    // The query's ADDR1 and ADDR2 fill ADDRESS1 and ADDRESS2.
                    row["ADDRESS1"] = modTORNEVO.gdtbTable.Rows[intCnt]["ADDR1"];
                    row["ADDRESS2"] = modTORNEVO.gdtbTable.Rows[intCnt]["ADDR2"];

                    row["NO"] = intNO;
                    row["GRP"] = intGrp;
                    row["TENPO"] = modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"];
                    row["DENP"] = modTORNEVO.gdtbTable.Rows[intCnt]["DENP"];
                    row["NDATE"] = modTORNEVO.gdtbTable.Rows[intCnt]["NDATE"];
                    row["S_DATE"] = modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"];
                    row["TANTO_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["TANTO_NM"];

                    // The first line of a slip always goes into slot 1, whatever its GYO value.
                    // Later lines go into the slot their own GYO names.
                    row["GYO_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["GYO"];
                    row["HINBAN_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["HINBAN"];
                    row["JAN_NM_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["JAN_NM"];
                    row["UKIN_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"];
                    row["UKEI_1"] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
                    row["TEKIYO_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["MEMO1"];

                    row["KOSU_1"] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
                    row["KOSU_SUM"] = lngKOSU;
                    row["UKIN_SUM"] = intUKIN;
                    // Kept so that its names and contact fields can be copied into padding rows.
                    rowSave = row;
                    modTORNEVO.gdtbTableMain.Rows.Add(row);

                    // intB counts this slip row toward the group, and intNO_save points Find at
                    // this row for the slip's next lines.
                    intB = intB + 1;
                    intNO_save = intNO;
                }
                else
                {
                    //''２トランザクション目はここから
                    findTR["GYO_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["GYO"];
                    findTR["HINBAN_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["HINBAN"];
                    findTR["JAN_NM_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["JAN_NM"];
                    findTR["KOSU_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"];
                    findTR["UKIN_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"];
                    findTR["UKEI_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
                    findTR["TEKIYO_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["MEMO1"];

                    lngKOSU = lngKOSU + Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]);
                    intUKIN = intUKIN + Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));

                    findTR["KOSU_SUM"] = lngKOSU;
                    findTR["UKIN_SUM"] = intUKIN;
                }

                // The trackers follow every row, so the block-change test always compares against
                // the row just before.
                lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]);
                intDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[intCnt]["DENP"]);

                lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]);
                lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]);
            }

            // Pads the last block so the table's row count becomes a multiple of four. These blank
            // rows carry empty total fields.
            if (modTORNEVO.gdtbTableMain.Rows.Count % 4 > 0)
            {
                while (modTORNEVO.gdtbTableMain.Rows.Count % 4 > 0)
                {
                    //	'検索
                    findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] { intNO_save, intGrp, lngTENPO, 0, lngSIIRE, lngS_DATE });
                    if (findTR == null)
                    {
                        //''取引先、明細名がNULLのDataRowを作る
                        row = modTORNEVO.gdtbTableMain.NewRow();
                        row["NO"] = intNO;
                        row["GRP"] = intGrp;
                        row["TENPO"] = 0;
                        row["DENP"] = 0;
                        row["SIIRE"] = lngSIIRE;
                        row["S_DATE"] = lngS_DATE;
                        row["SIIRE_NM"] = rowSave["SIIRE_NM"];
                        row["TENPO_NM"] = rowSave["TENPO_NM"];
                        row["FAX"] = rowSave["FAX"];
                        row["TEL"] = rowSave["TEL"];
                        row["FAX_TO"] = rowSave["FAX_TO"];
                        row["ADDRESS1"] = rowSave["ADDRESS1"];
                        row["ADDRESS2"] = rowSave["ADDRESS2"];
                        row["KOSU_SUM"] = "";
                        row["UKIN_SUM"] = "";
                        modTORNEVO.gdtbTableMain.Rows.Add(row);
                        intNO = intNO + 1;
                    }
                }
            }

            //--- レポート作成 ---
            rpt = new rptHacyu();
            rpt.DataSource = modTORNEVO.gdtbTableMain;
        


			//* run (or re-run) the report
            rpt.Run();

            TiffExport1.Export(rpt.Document,strPATH);

            // Waits one second before checking that the TIFF exists.
            System.Threading.Thread.Sleep(1000);
			//-----------------------------------------------------

			if (My.MyProject.Computer.FileSystem.FileExists(strPATH) == true)   //ﾌｧｲﾙ存在
			{

				// The destination is the supplier FAX number (FAX_TO) from the first row, and the
				// supplier name is passed as the message.
				strTelNo = modTORNEVO.gdtbTable.Rows[0]["FAX_TO"].ToString();
				strMessage = modTORNEVO.gdtbTable.Rows[0]["SIIRE_NM"].ToString();
				// The .SFD file in the StarFax send folder is named by the current time, an
				// underscore and the supplier code, so supplier 345 gives a name ending in
				// "_345.SFD".
				strResFileName = strFilePath + "\\" + DateAndTime.Now.ToString("yyyyMMddHHmmss") + "_" + modTORNEVO.gdtbTable.Rows[0]["SIIRE"] + ".SFD";

                //フォーマット変換
				iRetVal = mFrmプリント範囲.AxSfwDoc1.ConvertStarFaxFile(strPATH, strResFileName, iAngle, iSheetSize, iBackColor, iCoverType);
				// FaxSendEx runs only after a successful conversion, and whichever call ran last
				// supplies the return value.
				if (iRetVal == 0)
				{
                    //FAX送信
					iRetVal = mFrmプリント範囲.AxSTARFAX1.FaxSendEx(strMessage, strResFileName, strTelNo, "");
				}
			}

			return iRetVal;

		}

//================================================================================
//  機能      :フォームが表示される直前にプログラムによって発生
//  引数      :なし
//  戻り値    :なし
//  処理説明  :ファンクションキーの設定、FAXﾌｫﾙﾀﾞの初期化
//================================================================================

		private void mFrmプリント範囲_Load(object sender, System.EventArgs e)
		{
			//デバッグ
			modTORNEVO.gblnDebug = false;
			// Interaction.Command() returns the arguments after the program name. /DEBUG anywhere
			// in them, in any letter case, turns debug mode on.
			if (Interaction.Command().ToUpper().IndexOf("/DEBUG") > -1)
			{
				modTORNEVO.gblnDebug = true;
			}

			//- FKey
			{
				// F1, F3, F6, F12 and F13 are always on, F5 and F8 only in debug mode, and F7 is
				// off. The same settings go to the key bar's mcntFPintF_FUNC and to Fkey, so both
				// must be changed together.
				mFrmプリント範囲.CntFP.mcntFPintF_FUNC[1] = true;
				mFrmプリント範囲.CntFP.mcntFPintF_FUNC[3] = true;
				mFrmプリント範囲.CntFP.mcntFPintF_FUNC[5] = modTORNEVO.gblnDebug;
                mFrmプリント範囲.CntFP.mcntFPintF_FUNC[6] = true;
                mFrmプリント範囲.CntFP.mcntFPintF_FUNC[7] = false;  // 中止しない Add 2019/11/06
                mFrmプリント範囲.CntFP.mcntFPintF_FUNC[8] = modTORNEVO.gblnDebug;
				mFrmプリント範囲.CntFP.mcntFPintF_FUNC[12] = true;
				mFrmプリント範囲.CntFP.mcntFPintF_FUNC[13] = true;
			}
			//- F Method
			{
				mFrmプリント範囲.Fkey[1] = true;
				mFrmプリント範囲.Fkey[3] = true;
				mFrmプリント範囲.Fkey[5] = modTORNEVO.gblnDebug;
                mFrmプリント範囲.Fkey[6] = true;
                mFrmプリント範囲.Fkey[7] = false;   // 中止しない Add 2019/11/06
                mFrmプリント範囲.Fkey[8] = modTORNEVO.gblnDebug;
				mFrmプリント範囲.Fkey[12] = true;
				mFrmプリント範囲.Fkey[13] = true;
			}

			//FAXﾌｫﾙﾀﾞ作成
            if (My.MyProject.Computer.FileSystem.DirectoryExists(Application.StartupPath + "\\FAX") == false)
			{
				My.MyProject.Computer.FileSystem.CreateDirectory(Application.StartupPath + "\\FAX");
			}

            foreach (string strTEMP_FILE in My.MyProject.Computer.FileSystem.GetFiles(Application.StartupPath + "\\FAX\\"))
			{
				My.MyProject.Computer.FileSystem.DeleteFile(strTEMP_FILE);  //ﾌｧｲﾙ削除
			}

		}

//================================================================================
//  機能      :フォームが表示されたときに発生
//  引数      :なし
//  戻り値    :なし
//  処理説明  :
//================================================================================
		private void mFrmプリント範囲_Shown(object sender, System.EventArgs e)
		{

			// Reads three values from the other-names lookup for the configured company: main code
			// 999 with sub codes 20, 69 and 86. gintNotUse changes only when its value is
			// positive. gintAddrType and gintAddrSiire are first reset to 0 and take the value
			// whenever their lookup succeeds.
			clsSYSTM.mclsSYSTM objMate;
			objMate = new clsSYSTM.mclsSYSTM();
			//- OraDB
			objMate.mcnnMate = modTORNEVO.gobjCommDB.mcnnMate;
			objMate.mobjcommDB = modTORNEVO.gobjCommDB;

            clsSNAME.mclsSNAME objSname = new clsSNAME.mclsSNAME();
            objSname.mcnnMate = modTORNEVO.gobjCommDB.mcnnMate;
            objSname.mobjcommDB = modTORNEVO.gobjCommDB;


            // The same request slot mudtSNAME[0] is rewritten before each lookup, and the result
            // is read back from it.
            objSname.mudtSNAME[0].mintKAISYA = modTORNEVO.gintIni会社;
            objSname.mudtSNAME[0].mintMAIN = 999;
            objSname.mudtSNAME[0].mlngSUB = 20;

            if (objSname.fncその他名_get() == true)
            {
                if (0 < objSname.mudtSNAME[0].mdecVALUE1)
                {
                    modTORNEVO.gintNotUse = Convert.ToInt32(objSname.mudtSNAME[0].mdecVALUE1);
                }
            }

            modTORNEVO.gintAddrType = 0;
            objSname.mudtSNAME[0].mintKAISYA = modTORNEVO.gintIni会社;
            objSname.mudtSNAME[0].mintMAIN = 999;
            objSname.mudtSNAME[0].mlngSUB = 69;

            if (objSname.fncその他名_get() == true)
            {
                modTORNEVO.gintAddrType = Convert.ToInt32(objSname.mudtSNAME[0].mdecVALUE1);
            }

            modTORNEVO.gintAddrSiire = 0;
            objSname.mudtSNAME[0].mintKAISYA = modTORNEVO.gintIni会社;
            objSname.mudtSNAME[0].mintMAIN = 999;
            objSname.mudtSNAME[0].mlngSUB = 86;

            if (objSname.fncその他名_get() == true)
            {
                modTORNEVO.gintAddrSiire = Convert.ToInt32(objSname.mudtSNAME[0].mdecVALUE1);
            }
            // The event is copied to a local before the null check. Raising it after the lookups
            // lets gFrmプリント範囲_ShownGo fill the boxes and, in an unattended run, start F12 with
            // these globals already set.
            frmTORNEVO.Frmプリント範囲_ShownGoEventHandler ev = Frmプリント範囲_ShownGo;
            if (ev != null)
            {
                ev.Invoke();
            }
        }

//================================================================================
//  機能      :メニューボタンクリック時に発生
//  引数      :ﾒﾆｭｰ
//  戻り値    :なし
//  処理説明  :
//================================================================================
		public void mFrmプリント範囲_Out(int e)
		{
			// Handles a function-key number from the dialog. Every case except a blocked F1
			// reaches the closing block, which restores the default cursor and re-enables F3 after
			// GetPrintData turned them off.
			string strERR_MSG = "";

			switch (e)
			{
				//--- Fkey1:終了   -----
				case 1:
					//スターFAXのｽﾃｰﾀｽのﾁｪｯｸ
					if (mFrmプリント範囲.AxSTARFAX1.MonStatus() != 0)
					{
						// F1 refuses to close while MonStatus reports StarFax as running
						// (nonzero). It returns before the closing block runs.
						strERR_MSG = "スターＦＡＸが起動しています。" + "\r\n" + "ＦＡＸの送信完了を確認して、スターＦＡＸを終了して下さい。" + "\r\n" + "タスクバーにある STARFAX をクリックすると表示されます。";
						System.Windows.Forms.MessageBox.Show(strERR_MSG, "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						return;
					}
					mFrmプリント範囲.Close();
					break;
				//--- Fkey3:印刷実行   -----
				case 3:
					// F3 has no action in this method.
					break;
				case 5:
					// F5 turns debug mode on, so UpDate_SendDate drops its HAHOU condition until
					// F12 clears the flag. It then builds the same layout as SendFax and previews
					// it instead of sending.
					modTORNEVO.gblnDebug = true;
					if (GetPrintData(ref modTORNEVO.gdtbTable) > 0)
					{	
						mFrmプリント範囲.CntFP.mcntFPstrMsg = "印刷レイアウト作成中　・・・　";
						mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
						mFrmプリント範囲.CntFP.mcntFPintPbar[0] = 100;
						mFrmプリント範囲.CntFP.mcntFPintPbar[1] = 30;
						mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
						mFrmプリント範囲.CntFP.Refresh();

						int intCnt;
						int intNO = 0;
						int intB = 0;
						DataRow row = null;
						DataRow rowSave = null;
						//共通
						long lngKOSU = 0;
						decimal intUKIN = 0;
						//Main
						long lngS_DATE = 0;

						long lngSIIRE = 0;
						//Sub
						long lngTENPO = 0;
						long lngDenp = 0;

						long lngNO_save = 1;

						// GRP numbering starts from 1 here, so the first group becomes 2, one
						// higher than in SendFax.
						int intGrp = 1;

						//DataTableを作成


						modTORNEVO.gdtbTableMain.PrimaryKey = null;
						modTORNEVO.gdtbTableMain.Clear();
						modTORNEVO.gdtbTableMain.Columns.Clear();

						//---
						DataColumn[] cols;
						cols = new DataColumn[6];
						//---
						cols[0] = modTORNEVO.gdtbTableMain.Columns.Add("NO", typeof(string));
						cols[1] = modTORNEVO.gdtbTableMain.Columns.Add("GRP", typeof(string));
						cols[2] = modTORNEVO.gdtbTableMain.Columns.Add("TENPO", typeof(string));
						cols[3] = modTORNEVO.gdtbTableMain.Columns.Add("DENP", typeof(string));
						cols[4] = modTORNEVO.gdtbTableMain.Columns.Add("SIIRE", typeof(string));
						cols[5] = modTORNEVO.gdtbTableMain.Columns.Add("S_DATE", typeof(string));
						modTORNEVO.gdtbTableMain.PrimaryKey = cols;
						modTORNEVO.gdtbTableMain.Columns.Add("SIIRE_NM", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TENPO_NM", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TANTO_NM", typeof(string));

						modTORNEVO.gdtbTableMain.Columns.Add("GYO_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("GYO_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("GYO_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("GYO_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("GYO_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("GYO_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("HINBAN_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("JAN_NM_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKEI_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_2", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_3", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_4", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_5", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEKIYO_6", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("KOSU_SUM", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("UKIN_SUM", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("NDATE", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("FAX", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("TEL", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("FAX_TO", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("ADDRESS1", typeof(string));
						modTORNEVO.gdtbTableMain.Columns.Add("ADDRESS2", typeof(string));

						lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["TENPO"]);
						lngDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[0]["DENP"]);

						lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["SIIRE"]);
						lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[0]["S_DATE"]);

						lngNO_save = 1;

						//t_HACYUの内容をDataTableに格納
						for (intCnt = 0; intCnt <= modTORNEVO.gdtbTable.Rows.Count - 1; intCnt++)
						{
							// From here the grouping follows SendFax: one slip row per DENP,
							// continuation lines in slots and groups padded to four rows.
							intNO = intNO + 1;

							//	'検索
							DataRow findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] { lngNO_save, intGrp, modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"], modTORNEVO.gdtbTable.Rows[intCnt]["DENP"], modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"], modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"] }); //'検索

							if (findTR == null)
							{
								if ((Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]) != lngTENPO) | (Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]) != lngSIIRE) | (Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]) != lngS_DATE))
								{					//「空」の明細行を挿入

									while (intB % 4 > 0)
									{
										//	'検索
										findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] { intNO, intGrp, lngTENPO, 0, lngSIIRE, lngS_DATE});
										if (findTR == null)
										{
											//''取引先、明細名がNULLのDataRowを作る
											row = modTORNEVO.gdtbTableMain.NewRow();
											row["NO"] = intNO;
											row["GRP"] = intGrp;
											row["TENPO"] = 0;
											row["DENP"] = 0;
											row["SIIRE"] = lngSIIRE;
											row["S_DATE"] = lngS_DATE;
											row["SIIRE_NM"] = rowSave["SIIRE_NM"];
											row["TENPO_NM"] = rowSave["TENPO_NM"];
											row["FAX"] = rowSave["FAX"];
											row["TEL"] = rowSave["TEL"];
											row["FAX_TO"] = rowSave["FAX_TO"];
											row["ADDRESS1"] = rowSave["ADDRESS1"];
											row["ADDRESS2"] = rowSave["ADDRESS2"];
											modTORNEVO.gdtbTableMain.Rows.Add(row);
											intNO = intNO + 1;
											intB = intB + 1;
										}

									}

									lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]);
									lngDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[intCnt]["DENP"]);
									lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]);
									lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]);
									lngNO_save = intNO;
								}

								//==== １トランザクション目はここから
                                lngKOSU = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]);
                                intUKIN = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));

                                row = modTORNEVO.gdtbTableMain.NewRow();


								if (intB % 4 == 0)
								{
									intGrp = intGrp + 1;
									intB = 0;
								}

                                row["SIIRE"] = modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"];
                                row["SIIRE_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE_NM"];
                                row["TENPO_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["TENPO_NM"];
                                row["FAX"] = modTORNEVO.gdtbTable.Rows[intCnt]["FAX"];
                                row["TEL"] = modTORNEVO.gdtbTable.Rows[intCnt]["TEL"];
                                row["FAX_TO"] = modTORNEVO.gdtbTable.Rows[intCnt]["FAX_TO"];
                                row["ADDRESS1"] = modTORNEVO.gdtbTable.Rows[intCnt]["ADDR1"];
                                row["ADDRESS2"] = modTORNEVO.gdtbTable.Rows[intCnt]["ADDR2"];

                                row["NO"] = intNO;
                                row["GRP"] = intGrp;
                                row["TENPO"] = modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"];
                                row["DENP"] = modTORNEVO.gdtbTable.Rows[intCnt]["DENP"];
                                row["NDATE"] = modTORNEVO.gdtbTable.Rows[intCnt]["NDATE"];
                                row["S_DATE"] = modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"];
                                row["TANTO_NM"] = modTORNEVO.gdtbTable.Rows[intCnt]["TANTO_NM"];

                                row["GYO_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["GYO"];
                                row["HINBAN_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["HINBAN"];
                                row["JAN_NM_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["JAN_NM"];
                                row["UKIN_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"];
                                row["UKEI_1"] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
                                row["TEKIYO_1"] = modTORNEVO.gdtbTable.Rows[intCnt]["MEMO1"];

								row["KOSU_1"] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
								row["KOSU_SUM"] = lngKOSU;
								row["UKIN_SUM"] = intUKIN;
								rowSave = row;
								modTORNEVO.gdtbTableMain.Rows.Add(row);

								intB = intB + 1;
								lngNO_save = intNO;
							}
							else
							{
								//''２トランザクション目はここから
								findTR["GYO_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["GYO"];
								findTR["HINBAN_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["HINBAN"];
								findTR["JAN_NM_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["JAN_NM"];
								findTR["KOSU_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"];
								findTR["UKIN_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"];
								findTR["UKEI_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));
								findTR["TEKIYO_" + modTORNEVO.gdtbTable.Rows[intCnt]["GYO"].ToString()] = modTORNEVO.gdtbTable.Rows[intCnt]["MEMO1"];

								lngKOSU = lngKOSU + Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]);
								intUKIN = intUKIN + Math.Truncate(Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["UKIN"]) * Convert.ToDecimal(modTORNEVO.gdtbTable.Rows[intCnt]["KOSU"]));

								findTR["KOSU_SUM"] = lngKOSU;
								findTR["UKIN_SUM"] = intUKIN;

							}

							lngTENPO = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["TENPO"]);
							lngDenp = Convert.ToInt32(modTORNEVO.gdtbTable.Rows[intCnt]["DENP"]);

							lngSIIRE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["SIIRE"]);
							lngS_DATE = Convert.ToInt64(modTORNEVO.gdtbTable.Rows[intCnt]["S_DATE"]);

						}
						// Pads the table to a multiple of four rows, as SendFax does.
						if (modTORNEVO.gdtbTableMain.Rows.Count % 4 > 0)
						{
							while (modTORNEVO.gdtbTableMain.Rows.Count % 4 > 0)
							{
								//	'検索
								DataRow findTR = modTORNEVO.gdtbTableMain.Rows.Find(new object[] {lngNO_save, intGrp, lngTENPO, 0, lngSIIRE, lngS_DATE });

								if (findTR == null)
								{
									//''取引先、明細名がNULLのDataRowを作る
									row = modTORNEVO.gdtbTableMain.NewRow();
									row["NO"] = intNO;
									row["GRP"] = intGrp;
									row["TENPO"] = 0;
									row["DENP"] = 0;
									row["SIIRE"] = lngSIIRE;
									row["S_DATE"] = lngS_DATE;
									row["SIIRE_NM"] = rowSave["SIIRE_NM"];
									row["TENPO_NM"] = rowSave["TENPO_NM"];
									row["FAX"] = rowSave["FAX"];
									row["TEL"] = rowSave["TEL"];
									row["FAX_TO"] = rowSave["FAX_TO"];
									row["ADDRESS1"] = rowSave["ADDRESS1"];
									row["ADDRESS2"] = rowSave["ADDRESS2"];
									modTORNEVO.gdtbTableMain.Rows.Add(row);
									intNO = intNO + 1;
									intB = intB + 1;
								}

							}
						}

						//--- レポート表示 ---
                        rptHacyu rpt = new rptHacyu();
						//* set the report's DataSource to a DataTable
						rpt.DataSource = modTORNEVO.gdtbTableMain;
						//* set the report's viewer document to its rendering

						My.MyProject.Forms.frmView.Viewer1.Document = rpt.Document;
						//* run (or re-run) the report and display its pages
						rpt.Run();
						// The viewer is shown modally, and the progress display is cleared after
						// it closes.
						My.MyProject.Forms.frmView.ShowDialog();

						mFrmプリント範囲.CntFP.mcntFPstrMsg = "";
						mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
						mFrmプリント範囲.CntFP.mcntFPintPbar[1] = 0;
						mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
						mFrmプリント範囲.CntFP.Refresh();
					}
					break;
				//--- Fkey6:確認   -----
				case 6:
					// F6 starts the file named in the dialog's item-0 Memo2 setting as a separate
					// process, but only if that file exists.
					string strPATH = (mFrmプリント範囲.gudt項目Data[0].mstrMemo2).Trim();
					if (My.MyProject.Computer.FileSystem.FileExists(strPATH) == true)
					{
						// The delegate is stored before the process starts, because Proc_Exit
						// reads it when the process ends.
						mdgtDispResult = DispResult;
						{
							System.Diagnostics.Process p = new System.Diagnostics.Process();
							p.StartInfo.FileName = strPATH;
							p.EnableRaisingEvents = true;
                            // The Exited event fires on a thread-pool thread. Proc_Exit therefore
                            // marshals DispResult to the UI thread through Invoke. It is attached
                            // before Start, so a program that ends at once still raises it.
                            p.Exited += Proc_Exit;
							p.Start();
							// The dialog stays disabled until DispResult runs from the process's
							// Exited event.
							mFrmプリント範囲.Enabled = false;
						}
					}

					break;
				case 8:
					// F8 shows the raw query result in a grid.
					if (GetPrintData(ref modTORNEVO.gdtbTable) > 0)
					{
						My.MyProject.Forms.frmDebug.DataGridView1.DataSource = modTORNEVO.gdtbTable;
						My.MyProject.Forms.frmDebug.ShowDialog();
					}
					break;
				//--- Fkey12:発注実行   -----
				case 12:
					// F12 clears debug mode, so UpDate_SendDate includes HAHOU = 2 again.
					modTORNEVO.gblnDebug = false;
					if (GetPrintData(ref modTORNEVO.gdtbTable) > 0)
					{
						// After Execute returns 0, a hint to check with F6 replaces Execute's
						// final message. On -1, the StarFax message has already been shown.
						if (Execute(modTORNEVO.gdtbTable) == 0)
						{
							mFrmプリント範囲.CntFP.mcntFPstrMsg = "ＦＡＸデータを作成しました。 F6.確認で送信完了を確認して下さい。";
							mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
							mFrmプリント範囲.CntFP.Refresh();
						}
					}
					if (gintAutoExec == 1)
					{
						// The unattended run closes the dialog after execution, whether or not any
						// rows were found, and frmTORNEVO_Shown then closes the main form.
						mFrmプリント範囲.Close();
					}
					break;
			}

			{
				mFrmプリント範囲.Cursor = Cursors.Default;
				mFrmプリント範囲.Fkey[3] = true;
				mFrmプリント範囲.subFkey_Function();
			}
		}


//================================================================================
//  機能      :印刷Data情報取得
//  処理説明  :
//================================================================================
		private int GetPrintData(ref DataTable dtbTable, string strTenpoSiire = "")
		{
			// Builds the query (for one store-and-supplier key when strTenpoSiire is given), loads
			// it into dtbTable and returns the row count: 0 for no rows, -1 on error. On success
			// the wait cursor and the disabled F3 are left for the caller, and the closing block
			// of mFrmプリント範囲_Out restores them.
			int intData;
			string strSQL = MakeSQL(strTenpoSiire);
			modTORNEVO.gintRow = 0;
			//- progress bar
			mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
			mFrmプリント範囲.CntFP.Refresh();

			mFrmプリント範囲.Cursor = Cursors.WaitCursor;
			mFrmプリント範囲.Fkey[3] = false;
			mFrmプリント範囲.subFkey_Function();

			//DataTableを作成
			intData = GetToDataTable(strSQL, ref dtbTable);

			// With 0 rows, the message comes from FncGET_MSG(15, 15) and is set only if that call
			// returns true; otherwise mcntFPstrMsg keeps its previous text.
			if (intData <= 0)
			{
				//ALL明細
				if (intData < 0)
				{
					mFrmプリント範囲.CntFP.mcntFPstrMsg = "データの取得に失敗しました。";
				}
				else if (modTORNEVO.gobjCommDB.FncGET_MSG(15, 15))
				{
					mFrmプリント範囲.CntFP.mcntFPstrMsg = modTORNEVO.gobjCommDB.mstrMsg_1;
				}

				mFrmプリント範囲.CntFP.cntsubFP_Disp(5);
				mFrmプリント範囲.CntFP.mcntFPintPbar[1] = 0;
				mFrmプリント範囲.CntFP.cntsubFP_Disp(6);
				mFrmプリント範囲.Cursor = Cursors.Default;
			}
			return intData;
		}


//================================================================================
//  機能      : GetToDataTable
//  書式      : Function GetToDataTable(strSQL As String, ByRef dtbTable As DataTable) As Integer
//  引数      :
//  処理説明  :
//================================================================================
		public int GetToDataTable(string strSQL, ref DataTable dtbTable)
		{
			//引数のSQLを実行し、結果を引数のdtbTableに格納する。
			//Recordが格納されるとRecord数、NGの場合はマイナス１を戻す

			//SQLを実行してData取得
			OracleCommand cmdOracle;
			OracleDataReader readerOracle = null;
			int intRecord = 0;

			cmdOracle = new OracleCommand();
			// Clear removes old rows but keeps the columns. Load then adds the reader's rows, so
			// the returned count covers this query's rows only.
			dtbTable.Clear();

			//- バインド変数
			cmdOracle.BindByName = true;
			// Parameters are moved to this command and the list is emptied. A query text built
			// without SqlParam therefore runs with no parameters.
			foreach (OracleParameter prm in mlstSqlParam)
			{
				cmdOracle.Parameters.Add(prm);
			}
			mlstSqlParam.Clear();

			try
			{
				//- SQL
				cmdOracle.CommandText = strSQL;
				cmdOracle.Connection = modTORNEVO.gobjCommDB.mcnnMate;
				//- Get
				readerOracle = cmdOracle.ExecuteReader();
				//- load DataTable
				dtbTable.Load(readerOracle, LoadOption.OverwriteChanges);
				//- DataRow count
				intRecord = dtbTable.Rows.Count;
			}
			catch (Exception ex)
			{
				// On failure the SQL text and the error are logged, and the caller receives -1.
				modTORNEVO.gobjCommDB.psbログ出力ERR(modTORNEVO.gstrPGMID, strSQL);
				modTORNEVO.gobjCommDB.psbログ出力ERR_LOG(modTORNEVO.gstrPGMID, ex.Message);
				intRecord = -1;
			}

			// The reader is closed after both success and failure.
			if (readerOracle != null && readerOracle.IsClosed == false)
			{
				readerOracle.Close();
			}
			return intRecord;
		}

//================================================================================
//  機能      : SqlParam
//  処理説明  : 入力値をバインド変数として登録し、SQL上の名前を戻す
//================================================================================
		private string SqlParam(string strValue)
		{
			// Names follow the list length, so the first value becomes :P0 and the next :P1. The
			// list must be emptied at the start of each query, as MakeSQL does.
			string strName = "P" + mlstSqlParam.Count.ToString();
			mlstSqlParam.Add(new OracleParameter(strName, strValue));
			return ":" + strName;
		}

//================================================================================
//  機能      : MakeSQL
//  処理説明  :
//================================================================================
		private string MakeSQL(string strTenpoSiire = "")
		{
			// Returns the HACYU query for the dialog's ranges, or for one store and supplier when
			// strTenpoSiire holds an 11-character key from Execute. Box text goes in as bind
			// parameters through SqlParam, while the company and the key parts are written into
			// the text as numbers.
			string strSQLD;
			strSQLD = "";
			mlstSqlParam.Clear();

			//- レポート種別
			modTORNEVO.gintRptType = mFrmプリント範囲.gudt項目Data[0].mintNoteFlag;

			string strWork1;
			string strWork2;

			{
				//T_HACYU
				strSQLD += " SELECT ";
				strSQLD += "   NVL(A.TENPO    ,0  ) AS TENPO ";
				strSQLD += "  ,NVL(A.SIIRE    ,0  ) AS SIIRE ";
				strSQLD += "  ,NVL(A.S_DATE   ,0  ) AS S_DATE ";
				strSQLD += "  ,NVL(A.KOSU     ,0  ) AS KOSU  ";
				strSQLD += "  ,NVL(A.DENP     ,0  ) AS DENP  ";
				strSQLD += "  ,NVL(A.GYO      ,0  ) AS GYO ";
				strSQLD += "  ,NVL(A.NDATE    ,0  ) AS NDATE ";
				strSQLD += "  ,NVL(A.MEMO1    ,'' ) AS MEMO1 ";
				strSQLD += "  ,NVL(B.NM       ,'' ) AS JAN_NM ";
                strSQLD += "  ,NVL(H.HCODE   ,'' ) AS HINBAN ";
				strSQLD += "  ,NVL(A.MEMO1    ,'' ) AS MEMO1 ";
				strSQLD += "  ,NVL(A.UKIN     ,0  ) AS UKIN ";
				strSQLD += "  ,NVL(A.DKIN     ,0  ) AS DKIN ";
				strSQLD += "  ,NVL(C.NM       , '') AS TENPO_NM ";
				strSQLD += "  ,NVL(D.NM       , '') AS SIIRE_NM ";
				strSQLD += "  ,NVL(C.FAX      , '') AS FAX ";
				strSQLD += "  ,NVL(C.TEL      , '') AS TEL ";
				strSQLD += "  ,NVL(C.ADDR1    , '') AS ADDR1 ";
				strSQLD += "  ,NVL(C.ADDR2    , '') AS ADDR2 ";
				strSQLD += "  ,NVL(D.FAX      , '') AS FAX_TO ";
				strSQLD += "  ,NVL(G.NM       , '') AS TANTO_NM ";
				strSQLD += "  ,NVL(A.TANTO    , '') AS TANTO ";
				strSQLD += " FROM HACYU A, SYOHN B, TENPO C, SIIRE D, TANTO G , SYOHN_H H ";
				strSQLD += " WHERE ";

				strSQLD += "       A.KAISYA = " + modTORNEVO.gintIni会社;
				strSQLD += "   and A.KUBN = 1 ";
				strSQLD += "   and A.HAHOU = 2 ";
				// Without /DEBUG only rows with SENDDATE 0 are read; with /DEBUG, rows already
				// sent are included too.
				if (Interaction.Command().ToUpper().IndexOf("/DEBUG") == -1)
				{
					strSQLD += "   and A.SENDDATE = 0 ";
				}

				strSQLD += "   and A.DELDATE = 0 ";

				if (strTenpoSiire == "")
				{
					//店舗
					strWork1 = mFrmプリント範囲.gudt項目Data[1].mlngInitFrom.ToString();
					strWork2 = mFrmプリント範囲.gudt項目Data[1].mlngInitTo.ToString();
					// For each range, the From box alone, or both boxes when the field's initial
					// From equals its initial To, gives an equality test. With both boxes shown
					// and either text changed from the initial values, the range becomes a
					// BETWEEN; otherwise no condition is added.
					if ((mFrmプリント範囲.txt店舗From.Visible && (!mFrmプリント範囲.txt店舗To.Visible)) || (mFrmプリント範囲.txt店舗From.Visible && mFrmプリント範囲.txt店舗To.Visible && (strWork1 == strWork2)))
					{
						strSQLD = strSQLD + "  and A.TENPO = " + SqlParam(mFrmプリント範囲.txt店舗From.Text);
					}
					else if ((mFrmプリント範囲.txt店舗From.Visible && mFrmプリント範囲.txt店舗To.Visible) && ((mFrmプリント範囲.txt店舗From.Text != strWork1) || (mFrmプリント範囲.txt店舗To.Text != strWork2)))
					{
						strSQLD = strSQLD + " and A.TENPO BETWEEN " + SqlParam(mFrmプリント範囲.txt店舗From.Text) + " and " + SqlParam(mFrmプリント範囲.txt店舗To.Text);
					}
				}
				else
				{
					// In key mode, characters 0-4 give the store and 5-10 the supplier, parsed to
					// int. For example, "00012000345" adds TENPO = 12 here and SIIRE = 345 further
					// down.
					strSQLD = strSQLD + "  and A.TENPO = " + Convert.ToInt32(strTenpoSiire.Substring(0, 5));
				}

				//日付
				strWork1 = mFrmプリント範囲.gudt項目Data[3].mlngInitFrom.ToString();
				strWork2 = mFrmプリント範囲.gudt項目Data[3].mlngInitTo.ToString();
				if ((mFrmプリント範囲.txt日付From.Visible && (!mFrmプリント範囲.txt日付To.Visible)) || (mFrmプリント範囲.txt日付From.Visible && mFrmプリント範囲.txt日付To.Visible && (strWork1 == strWork2)))
				{
					// Date boxes lose their slashes, so a yyyy/MM/dd text is compared as eight
					// digits. Unlike the other ranges, the BETWEEN test here checks the box texts
					// against the fixed values "0" and "9999/99/99" rather than against the
					// initial values.
					strSQLD = strSQLD + "  and A.S_DATE = " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付From.Text, "/", ""));
				}
				else if ((mFrmプリント範囲.txt日付From.Visible && mFrmプリント範囲.txt日付To.Visible) && ((mFrmプリント範囲.txt日付From.Text != "0") || (mFrmプリント範囲.txt日付To.Text != "9999/99/99")))
				{
					strSQLD = strSQLD + " and A.S_DATE BETWEEN " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付From.Text, "/", "")) + " and " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付To.Text, "/", ""));
				}

				//仕入先
				if (strTenpoSiire == "")
				{
					strWork1 = mFrmプリント範囲.gudt項目Data[7].mlngInitFrom.ToString();
					strWork2 = mFrmプリント範囲.gudt項目Data[7].mlngInitTo.ToString();
					if ((mFrmプリント範囲.txt仕入先From.Visible && (!mFrmプリント範囲.txt仕入先To.Visible)) || (mFrmプリント範囲.txt仕入先From.Visible && mFrmプリント範囲.txt仕入先To.Visible && (strWork1 == strWork2)))
					{
						strSQLD = strSQLD + "  and A.SIIRE = " + SqlParam(mFrmプリント範囲.txt仕入先From.Text);
					}
					else if ((mFrmプリント範囲.txt仕入先From.Visible && mFrmプリント範囲.txt仕入先To.Visible) && ((mFrmプリント範囲.txt仕入先From.Text != strWork1) || (mFrmプリント範囲.txt仕入先To.Text != strWork2)))
					{
						strSQLD = strSQLD + " and A.SIIRE BETWEEN " + SqlParam(mFrmプリント範囲.txt仕入先From.Text) + " and " + SqlParam(mFrmプリント範囲.txt仕入先To.Text);
					}
				}
				else
				{
					strSQLD = strSQLD + "  and A.SIIRE = " + Convert.ToInt32(strTenpoSiire.Substring(5, 6));
				}

				//委託
				strWork1 = mFrmプリント範囲.gudt項目Data[13].mlngInitFrom.ToString();
				strWork2 = mFrmプリント範囲.gudt項目Data[13].mlngInitTo.ToString();
				if ((mFrmプリント範囲.txt委託From.Visible && (!mFrmプリント範囲.txt委託To.Visible)) || (mFrmプリント範囲.txt委託From.Visible && mFrmプリント範囲.txt委託To.Visible && (strWork1 == strWork2)))
				{
					// The 委託 range filters on column TOKUBAI.
					strSQLD = strSQLD + "  and A.TOKUBAI = " + SqlParam(mFrmプリント範囲.txt委託From.Text);
				}
				else if ((mFrmプリント範囲.txt委託From.Visible && mFrmプリント範囲.txt委託To.Visible) && ((mFrmプリント範囲.txt委託From.Text != strWork1) || (mFrmプリント範囲.txt委託To.Text != strWork2)))
				{
					strSQLD = strSQLD + " and A.TOKUBAI BETWEEN " + SqlParam(mFrmプリント範囲.txt委託From.Text) + " and " + SqlParam(mFrmプリント範囲.txt委託To.Text);
				}

				//担当者
				strWork1 = mFrmプリント範囲.gudt項目Data[11].mlngInitFrom.ToString();
				strWork2 = mFrmプリント範囲.gudt項目Data[11].mlngInitTo.ToString();
				if ((mFrmプリント範囲.txt担当者From.Visible && (!mFrmプリント範囲.txt担当者To.Visible)) || (mFrmプリント範囲.txt担当者From.Visible && mFrmプリント範囲.txt担当者To.Visible && (strWork1 == strWork2)))
				{
					strSQLD = strSQLD + "  and A.TANTO = " + SqlParam(mFrmプリント範囲.txt担当者From.Text);
				}
				else if ((mFrmプリント範囲.txt担当者From.Visible && mFrmプリント範囲.txt担当者To.Visible) && ((mFrmプリント範囲.txt担当者From.Text != strWork1) || (mFrmプリント範囲.txt担当者To.Text != strWork2)))
				{
					strSQLD = strSQLD + " and A.TANTO BETWEEN " + SqlParam(mFrmプリント範囲.txt担当者From.Text) + " and " + SqlParam(mFrmプリント範囲.txt担当者To.Text);
				}

				//レポート番号
				strWork1 = mFrmプリント範囲.gudt項目Data[14].mlngInitFrom.ToString();
				strWork2 = mFrmプリント範囲.gudt項目Data[14].mlngInitTo.ToString();
				if ((mFrmプリント範囲.txtレポートFrom.Visible && (!mFrmプリント範囲.txtレポートTo.Visible)) || (mFrmプリント範囲.txtレポートFrom.Visible && mFrmプリント範囲.txtレポートTo.Visible && (strWork1 == strWork2)))
				{
					strSQLD = strSQLD + "  and A.DENP = " + SqlParam(mFrmプリント範囲.txtレポートFrom.Text);
				}
				else if ((mFrmプリント範囲.txtレポートFrom.Visible && mFrmプリント範囲.txtレポートTo.Visible) && ((mFrmプリント範囲.txtレポートFrom.Text != strWork1) || (mFrmプリント範囲.txtレポートTo.Text != strWork2)))
				{
					strSQLD = strSQLD + " and A.DENP BETWEEN " + SqlParam(mFrmプリント範囲.txtレポートFrom.Text) + " and " + SqlParam(mFrmプリント範囲.txtレポートTo.Text);
				}

				//年月日
				strWork1 = mFrmプリント範囲.gudt項目Data[20].mlngInitFrom.ToString();
				strWork2 = mFrmプリント範囲.gudt項目Data[20].mlngInitTo.ToString();
				if ((mFrmプリント範囲.txt年月日From.Visible && (!mFrmプリント範囲.txt年月日To.Visible)) || (mFrmプリント範囲.txt年月日From.Visible && mFrmプリント範囲.txt年月日To.Visible && (strWork1 == strWork2)))
				{
					strSQLD = strSQLD + "  and A.NDATE = " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日From.Text, "/", ""));
				}
				else if ((mFrmプリント範囲.txt年月日From.Visible && mFrmプリント範囲.txt年月日To.Visible) && ((mFrmプリント範囲.txt年月日From.Text != "0") || (mFrmプリント範囲.txt年月日To.Text != "9999/99/99")))
				{
					strSQLD = strSQLD + " and A.NDATE BETWEEN " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日From.Text, "/", "")) + " and " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日To.Text, "/", ""));
				}

				//SYOHN
				strSQLD = strSQLD + "  and A.KAISYA = B.KAISYA(+)";
				// With gintSyohnTenpoLock 1, product names come from the SYOHN rows with TENPO 0;
				// otherwise they come from the rows for the order's own store.
				if (mFrmプリント範囲.gintSyohnTenpoLock == 1)
				{
					strSQLD = strSQLD + "  and 0 = B.TENPO(+)";
				}
				else
				{
					strSQLD = strSQLD + "  and A.TENPO  = B.TENPO(+)";
				}
				strSQLD = strSQLD + "  and A.JAN    = B.CD(+)";
				//tenpo
				strSQLD = strSQLD + "  and A.KAISYA = C.KAISYA(+)";
				strSQLD = strSQLD + "  and A.TENPO = C.CD(+)";
				//siire
				strSQLD = strSQLD + "  and A.KAISYA = D.KAISYA(+)";
				strSQLD = strSQLD + "  and A.SIIRE = D.CD(+)";
				//tanto
                strSQLD = strSQLD + "  and A.KAISYA = G.KAISYA(+)";
                strSQLD = strSQLD + "  and A.TANTO  = G.CD(+)";
                //syohns_h
                strSQLD = strSQLD + "  and A.KAISYA = H.KAISYA(+)";
                strSQLD = strSQLD + "  and A.TENPO = H.TENPO(+)";
                strSQLD = strSQLD + "  and A.JAN = H.CD(+)";
			}
			// Other methods rely on this order: Execute drops only consecutive duplicate keys, and
			// SendFax groups consecutive lines into slips.
			strSQLD = strSQLD + " ORDER BY TENPO, SIIRE, S_DATE, DENP, GYO ";

			return strSQLD;
		}

        /// <summary>
        /// Applies the same company, status and range filters as MakeSQL to HACYU alone and groups
        /// by SIIRE, ordered by supplier. It fills the same bind-parameter list.
        /// </summary>
        private string MakeSQL_SIIRE(string strTenpoSiire = "")
        {
            string strSQLD;
            strSQLD = "";
            mlstSqlParam.Clear();

            //- レポート種別
            modTORNEVO.gintRptType = mFrmプリント範囲.gudt項目Data[0].mintNoteFlag;

            string strWork1;
            string strWork2;

            {
                //T_HACYU
                strSQLD += " SELECT ";
                strSQLD += "  ,NVL(A.SIIRE    ,0  ) AS SIIRE ";
                strSQLD += " FROM HACYU A";
                strSQLD += " WHERE ";

                strSQLD += "       A.KAISYA = " + modTORNEVO.gintIni会社;
                strSQLD += "   and A.KUBN = 1 ";
                strSQLD += "   and A.HAHOU = 2 ";
                if (Interaction.Command().ToUpper().IndexOf("/DEBUG") == -1)
                {
                    strSQLD += "   and A.SENDDATE = 0 ";
                }

                strSQLD += "   and A.DELDATE = 0 ";

                if (strTenpoSiire == "")
                {
                    //店舗
                    strWork1 = mFrmプリント範囲.gudt項目Data[1].mlngInitFrom.ToString();
                    strWork2 = mFrmプリント範囲.gudt項目Data[1].mlngInitTo.ToString();
                    if ((mFrmプリント範囲.txt店舗From.Visible && (!mFrmプリント範囲.txt店舗To.Visible)) || (mFrmプリント範囲.txt店舗From.Visible && mFrmプリント範囲.txt店舗To.Visible && (strWork1 == strWork2)))
                    {
                        strSQLD = strSQLD + "  and A.TENPO = " + SqlParam(mFrmプリント範囲.txt店舗From.Text);
                    }
                    else if ((mFrmプリント範囲.txt店舗From.Visible && mFrmプリント範囲.txt店舗To.Visible) && ((mFrmプリント範囲.txt店舗From.Text != strWork1) || (mFrmプリント範囲.txt店舗To.Text != strWork2)))
                    {
                        strSQLD = strSQLD + " and A.TENPO BETWEEN " + SqlParam(mFrmプリント範囲.txt店舗From.Text) + " and " + SqlParam(mFrmプリント範囲.txt店舗To.Text);
                    }
                }
                else
                {
                    strSQLD = strSQLD + "  and A.TENPO = " + Convert.ToInt32(strTenpoSiire.Substring(0, 5));
                }

                //日付
                strWork1 = mFrmプリント範囲.gudt項目Data[3].mlngInitFrom.ToString();
                strWork2 = mFrmプリント範囲.gudt項目Data[3].mlngInitTo.ToString();
                if ((mFrmプリント範囲.txt日付From.Visible && (!mFrmプリント範囲.txt日付To.Visible)) || (mFrmプリント範囲.txt日付From.Visible && mFrmプリント範囲.txt日付To.Visible && (strWork1 == strWork2)))
                {
                    strSQLD = strSQLD + "  and A.S_DATE = " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付From.Text, "/", ""));
                }
                else if ((mFrmプリント範囲.txt日付From.Visible && mFrmプリント範囲.txt日付To.Visible) && ((mFrmプリント範囲.txt日付From.Text != "0") || (mFrmプリント範囲.txt日付To.Text != "9999/99/99")))
                {
                    strSQLD = strSQLD + " and A.S_DATE BETWEEN " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付From.Text, "/", "")) + " and " + SqlParam(Strings.Replace(mFrmプリント範囲.txt日付To.Text, "/", ""));
                }

                //仕入先
                if (strTenpoSiire == "")
                {
                    strWork1 = mFrmプリント範囲.gudt項目Data[7].mlngInitFrom.ToString();
                    strWork2 = mFrmプリント範囲.gudt項目Data[7].mlngInitTo.ToString();
                    if ((mFrmプリント範囲.txt仕入先From.Visible && (!mFrmプリント範囲.txt仕入先To.Visible)) || (mFrmプリント範囲.txt仕入先From.Visible && mFrmプリント範囲.txt仕入先To.Visible && (strWork1 == strWork2)))
                    {
                        strSQLD = strSQLD + "  and A.SIIRE = " + SqlParam(mFrmプリント範囲.txt仕入先From.Text);
                    }
                    else if ((mFrmプリント範囲.txt仕入先From.Visible && mFrmプリント範囲.txt仕入先To.Visible) && ((mFrmプリント範囲.txt仕入先From.Text != strWork1) || (mFrmプリント範囲.txt仕入先To.Text != strWork2)))
                    {
                        strSQLD = strSQLD + " and A.SIIRE BETWEEN " + SqlParam(mFrmプリント範囲.txt仕入先From.Text) + " and " + SqlParam(mFrmプリント範囲.txt仕入先To.Text);
                    }
                }
                else
                {
                    strSQLD = strSQLD + "  and A.SIIRE = " + Convert.ToInt32(strTenpoSiire.Substring(5, 6));
                }

                //委託
                strWork1 = mFrmプリント範囲.gudt項目Data[13].mlngInitFrom.ToString();
                strWork2 = mFrmプリント範囲.gudt項目Data[13].mlngInitTo.ToString();
                if ((mFrmプリント範囲.txt委託From.Visible && (!mFrmプリント範囲.txt委託To.Visible)) || (mFrmプリント範囲.txt委託From.Visible && mFrmプリント範囲.txt委託To.Visible && (strWork1 == strWork2)))
                {
                    strSQLD = strSQLD + "  and A.TOKUBAI = " + SqlParam(mFrmプリント範囲.txt委託From.Text);
                }
                else if ((mFrmプリント範囲.txt委託From.Visible && mFrmプリント範囲.txt委託To.Visible) && ((mFrmプリント範囲.txt委託From.Text != strWork1) || (mFrmプリント範囲.txt委託To.Text != strWork2)))
                {
                    strSQLD = strSQLD + " and A.TOKUBAI BETWEEN " + SqlParam(mFrmプリント範囲.txt委託From.Text) + " and " + SqlParam(mFrmプリント範囲.txt委託To.Text);
                }

                //担当者
                strWork1 = mFrmプリント範囲.gudt項目Data[11].mlngInitFrom.ToString();
                strWork2 = mFrmプリント範囲.gudt項目Data[11].mlngInitTo.ToString();
                if ((mFrmプリント範囲.txt担当者From.Visible && (!mFrmプリント範囲.txt担当者To.Visible)) || (mFrmプリント範囲.txt担当者From.Visible && mFrmプリント範囲.txt担当者To.Visible && (strWork1 == strWork2)))
                {
                    strSQLD = strSQLD + "  and A.TANTO = " + SqlParam(mFrmプリント範囲.txt担当者From.Text);
                }
                else if ((mFrmプリント範囲.txt担当者From.Visible && mFrmプリント範囲.txt担当者To.Visible) && ((mFrmプリント範囲.txt担当者From.Text != strWork1) || (mFrmプリント範囲.txt担当者To.Text != strWork2)))
                {
                    strSQLD = strSQLD + " and A.TANTO BETWEEN " + SqlParam(mFrmプリント範囲.txt担当者From.Text) + " and " + SqlParam(mFrmプリント範囲.txt担当者To.Text);
                }

                //レポート番号
                strWork1 = mFrmプリント範囲.gudt項目Data[14].mlngInitFrom.ToString();
                strWork2 = mFrmプリント範囲.gudt項目Data[14].mlngInitTo.ToString();
                if ((mFrmプリント範囲.txtレポートFrom.Visible && (!mFrmプリント範囲.txtレポートTo.Visible)) || (mFrmプリント範囲.txtレポートFrom.Visible && mFrmプリント範囲.txtレポートTo.Visible && (strWork1 == strWork2)))
                {
                    strSQLD = strSQLD + "  and A.DENP = " + SqlParam(mFrmプリント範囲.txtレポートFrom.Text);
                }
                else if ((mFrmプリント範囲.txtレポートFrom.Visible && mFrmプリント範囲.txtレポートTo.Visible) && ((mFrmプリント範囲.txtレポートFrom.Text != strWork1) || (mFrmプリント範囲.txtレポートTo.Text != strWork2)))
                {
                    strSQLD = strSQLD + " and A.DENP BETWEEN " + SqlParam(mFrmプリント範囲.txtレポートFrom.Text) + " and " + SqlParam(mFrmプリント範囲.txtレポートTo.Text);
                }

                //年月日
                strWork1 = mFrmプリント範囲.gudt項目Data[20].mlngInitFrom.ToString();
                strWork2 = mFrmプリント範囲.gudt項目Data[20].mlngInitTo.ToString();
                if ((mFrmプリント範囲.txt年月日From.Visible && (!mFrmプリント範囲.txt年月日To.Visible)) || (mFrmプリント範囲.txt年月日From.Visible && mFrmプリント範囲.txt年月日To.Visible && (strWork1 == strWork2)))
                {
                    strSQLD = strSQLD + "  and A.NDATE = " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日From.Text, "/", ""));
                }
                else if ((mFrmプリント範囲.txt年月日From.Visible && mFrmプリント範囲.txt年月日To.Visible) && ((mFrmプリント範囲.txt年月日From.Text != "0") || (mFrmプリント範囲.txt年月日To.Text != "9999/99/99")))
                {
                    strSQLD = strSQLD + " and A.NDATE BETWEEN " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日From.Text, "/", "")) + " and " + SqlParam(Strings.Replace(mFrmプリント範囲.txt年月日To.Text, "/", ""));
                }

                strSQLD += " GROUP BY SIIRE ORDER BY SIIRE ";
            }

            return strSQLD;
        }

//================================================================================
//  機能      : SUB
//  処理説明  :
//================================================================================

		private DispResultDelegate mdgtDispResult;

		public delegate void DispResultDelegate();


		/// <summary>
		/// Runs on a thread-pool thread. Invoke blocks that thread until DispResult has run on the
		/// UI thread that owns this form.
		/// </summary>
		private void Proc_Exit(object sender, System.EventArgs e)
		{
			this.Invoke(mdgtDispResult);
		}

//================================================================================
//  機能      :外部プログラム終了後、プリント範囲画面を有効にする
//  引数      :なし
//  戻り値    :なし
		private void DispResult()
		{
			// Re-enables and activates the dialog that F6 disabled.
			mFrmプリント範囲.Enabled = true;
			mFrmプリント範囲.Activate();
		}

//================

		private int UpDate_SendDate(MailInfo udtMailInfo)
		{
			// Marks each slip listed in udtMailInfo as sent, with one UPDATE per slip that sets
			// SENDDATE and the change stamps to now. Returns 0 if every UPDATE touched a row, or
			// -2 if any touched none, and keeps going after a failure.
			int intType;
			int iRet;
			string strWSQL;

			string[] strTemp;
			string strDATE;
			string strDenp;

			// With intType 2, the HAHOU condition matches the HAHOU = 2 read filter in MakeSQL,
			// but it is only added outside debug mode.
			intType = 2;

			string strSdateDenp = udtMailInfo.strSdateDenp;
			strTemp = strSdateDenp.Split('/');

			iRet = 0;
            strWSQL = "";
			strDATE = "";
			strDenp = "";
            // For two slips, Split gives three elements, the last one empty after the trailing
            // '/', so the loop runs for indices 0 and 1.
            for (int iloop = 0; iloop <= strTemp.Length - 2; iloop++)        //最後尾が空白の為 「-2」
            {

                // Characters 0-7 are the S_DATE and characters 8-15 are the DENP, in the layout
                // built in Execute. Going through int strips the padding, so "00001234" becomes
                // "1234" before it goes into the SQL text.
                strDATE = Convert.ToInt32(strTemp[iloop].Substring(0, 8)).ToString();
                strDenp = Convert.ToInt32(strTemp[iloop].Substring(8, 8)).ToString();

				strWSQL = " update HACYU set ";
                // Each field calls DateAndTime.Now separately and writes the result as digits in
                // yyyyMMdd or HHmmss form.
                strWSQL += "  HENDATE = " + DateAndTime.Now.ToString("yyyyMMdd");
                strWSQL += " ,KOSDATE = " + DateAndTime.Now.ToString("yyyyMMdd");
                strWSQL += " ,KOSTIME = " + DateAndTime.Now.ToString("HHmmss");
                strWSQL += " ,PGMID   = '" + modTORNEVO.gstrPGMID + "'";
                strWSQL += " ,SENDDATE= " + DateAndTime.Now.ToString("yyyyMMdd");
				strWSQL += " where " ;

				// The WHERE clause narrows the update to one slip (company, date, store, supplier
				// and slip number) and skips rows with a nonzero DELDATE.
				strWSQL += "       KAISYA = " + modTORNEVO.gintIni会社;
				strWSQL += "   and S_DATE = " + strDATE;
                strWSQL += "   and TENPO  = " + udtMailInfo.intTenpo;
				strWSQL += "   and SIIRE  = " + udtMailInfo.intSiire;
				strWSQL += "   and DENP   = " + strDenp;
				if (intType > 0 & !modTORNEVO.gblnDebug)
				{
					strWSQL += "   and HAHOU    = " + intType;
				}

				strWSQL += "   and DELDATE  = 0 ";

                // The affected-row count decides success, so an UPDATE that matches no row counts
                // as a failure.
                if (mFrmプリント範囲.ExecuteNonQuery(strWSQL) > 0)
                {
                    modTORNEVO.gobjCommDB.psbログ出力("伝票番号:" + strDenp + " のSENDDATEを更新しました");
                }
                else
                {
                    modTORNEVO.gobjCommDB.psbログ出力ERR_LOG(modTORNEVO.gstrPGMID, "伝票番号:" + strDenp + "  のSENDDATEの更新に失敗しました");
                    iRet = -2;
                }
            }

            return iRet;
		}

		private void AddListView(int intRet, MailInfo udtMailInfo, int intRetUpDate)
		{
			// Adds one list row: supplier name, store name, slip dates (or the update result),
			// slip numbers, the TANTO of gdtbTable's first row, and the send result.
			string strDenp;
			string strResult = "  ○ 成功";
			string strResult2 = "";
			strDenp = "";

			// S_DATEとDENPを１つの文字型配列に入力
			string strSdateDenp = udtMailInfo.strSdateDenp;

			string[] tempA;
			tempA = strSdateDenp.Split('/');
            string tmpDate;
            string tmpDenp;
            // Builds comma-separated dates and slip numbers from the same S_DATE+DENP entries. For
            // example, 12345678 formatted with "0000/00/00" gives "1234/56/78", and "00000042"
            // becomes "42".
            for (int iLoop = 0; iLoop <= tempA.Length - 2; iLoop++)            //最終の空白帳はカットする
            {
                if(iLoop>0)
                {
                    strResult2 += ", ";
                    strDenp += ", ";
                }
                tmpDate = Convert.ToInt32(tempA[iLoop].Substring(0, 8)).ToString("0000/00/00");
                strResult2 = strResult2 + tmpDate;

                tmpDenp = Convert.ToInt32(tempA[iLoop].Substring(8, 8)).ToString();
                strDenp = strDenp + tmpDenp;
            }
            // A nonzero send result marks the send as failed, and a nonzero update result replaces
            // the dates with a failure mark. A send result of -99 overrides both with 未送信 and a
            // blank date column.
            if (intRet != 0)
            {
                strResult = "  × 失敗";
            }
            if (intRetUpDate != 0)
            {
                strResult2 = "  × 失敗";
            }

            if (intRet == -99)
            {
                strResult = "未送信";
                strResult2 = " ";
            }
            ListViewItem myItem = mFrmプリント範囲.ListView1.Items.Add(udtMailInfo.strSiireNM);
            ListViewItem.ListViewSubItemCollection lvItem = myItem.SubItems;
            lvItem.Add(udtMailInfo.strTenpoNM);
            lvItem.Add(strResult2);
            lvItem.Add(strDenp);
            // gdtbTable still holds Execute's reload for the current pair, so row 0 belongs to
            // this pair.
            lvItem.Add(modTORNEVO.gdtbTable.Rows[0]["TANTO"].ToString());

            lvItem.Add(strResult);
        }

        /// <summary>
        /// Builds the same SENDDATE update as UpDate_SendDate for the slip in one DataRow, always
        /// requiring HAHOU = 2, and returns the affected-row count from ExecuteNonQuery.
        /// </summary>
        private int UpDateFaxFied(DataRow row)
        {
            string strSQL = "";
            strSQL += " update HACYU set ";
            strSQL += "  HENDATE = " + DateAndTime.Now.ToString("yyyyMMdd");
            strSQL += " ,KOSDATE = " + DateAndTime.Now.ToString("yyyyMMdd");
            strSQL += " ,KOSTIME = " + DateAndTime.Now.ToString("HHmmss");
            strSQL += " ,PGMID   = '" + modTORNEVO.gstrPGMID + "'";
            strSQL += " ,SENDDATE= " + DateAndTime.Now.ToString("yyyyMMdd");
            strSQL += " where ";
            strSQL += "       KAISYA = " + modTORNEVO.gintIni会社;
            strSQL += "   and S_DATE = " + row["S_DATE"].ToString();
            strSQL += "   and TENPO  = " + row["TENPO"].ToString();
            strSQL += "   and SIIRE  = " + row["SIIRE"].ToString();
            strSQL += "   and DENP   = " + row["DENP"].ToString();
            strSQL += "   and HAHOU    = 2 ";
            strSQL += "   and DELDATE  = 0 ";
            return mFrmプリント範囲.ExecuteNonQuery(strSQL);
        }
	}
}
