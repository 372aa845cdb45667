/*
 * Loads the program's settings and holds the shared database connection, then serves logging and
 * message lookup to the rest of the program. pfc共通開始 must run first: it deserializes INI\初期設定.xml
 * under mstrPATH into Xml初期設定 and opens mcnnMate with the connection string from that file. The
 * log methods need XmlLOG_PATH from those settings, and FncGET_MSG needs the open connection. All
 * three log entry points funnel into psbログ書込 and differ only in file-name suffix and message
 * prefix.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Oracle.DataAccess.Client;

namespace clsCommDB
{
//================================================================================
//  機能      : clsXml初期設定
//  処理説明  : INI\初期設定.xml の各値（文字のまま）
//================================================================================
	[XmlRoot("初期設定")]
	public class clsXml初期設定
	{
		/// <summary>
		/// Every field is a string filled by XmlSerializer from the child element of the same name;
		/// an element missing from the file leaves its field null rather than failing.
		/// </summary>
		public string Xml会社;
		public string Xml店舗;
		public string Xml名称;
		public string Xml端末;
		public string Xml端末名称;
		public string Xml担当者;
		public string Xml複数起動;
		public string Xmlオラクル;
		public string XmlCSV_READ_PATH;
		public string XmlCSV_READ_PATHLast;
		public string XmlCSV_READ_Last;
		public string XmlCSV_WRITE_PATH;
		public string XmlCSV_WRITE_PATHLast;
		public string XmlCSV_WRITE_Last;
		public string XmlEXCEL_PATH;
		public string XmlPDF_PATH;
		public string XmlLOG_PATH;
		public string XmlLOG;
		public string Xml端末Level;
		public string Xml担当Level;
		public string XmlメンテMode;
		public string Xml実行チェック;
		public string XmlSuperPassWord;
		public string XmlPrintNo;
		public string Xml検索;
		public string Xml処理店舗;
		public string Xml週開始曜日;
		public string Xmlプリンター;
		public string Xml合計検証;
		public string Xml複数実行;
		public string Xml履歴実行;
		public string XmlMATE;
		public string Xml発仕分配;
		public string Xml伝票変更Pass;
		public string Xml伝票削除Pass;
		public string Xml下代表示;
	}

//================================================================================
//  機能      : mclsCommDB
//  処理説明  : 共通処理（初期設定、データベース接続、ログ、メッセージ）
//================================================================================
	public class mclsCommDB
	{
		/// <summary>
		/// Base folder for both the INI file and a relative log folder; it must be set before
		/// pfc共通開始 is called.
		/// </summary>
		public string mstrPATH;
		public string mstrPGMID;
		public OracleConnection mcnnMate;
		/// <summary>
		/// Holds the text of the last message FncGET_MSG found; a failed lookup leaves the previous
		/// text in place.
		/// </summary>
		public string mstrMsg_1;
		public clsXml初期設定 Xml初期設定;

//================================================================================
//  機能      : pfc共通開始
//  処理説明  : 初期設定を読み、データベースに接続する。どちらか出来なければ False
//================================================================================
		public bool pfc共通開始()
		{
			try
			{
				// A missing file or malformed XML throws here and ends in the catch, so no
				// connection is attempted.
				using (StreamReader sr = new StreamReader(mstrPATH + "\\INI\\初期設定.xml"))
				{
					Xml初期設定 = (clsXml初期設定)new XmlSerializer(typeof(clsXml初期設定)).Deserialize(sr);
				}
				mcnnMate = new OracleConnection(Xml初期設定.Xmlオラクル);
				// If Open throws, Xml初期設定 is already loaded, so the log methods still work even
				// though False is returned.
				mcnnMate.Open();
			}
			catch (Exception ex)
			{
				// Both kinds of failure become False and the exception is discarded, so callers
				// cannot tell a settings problem from a connection problem.
				return false;
			}
			return true;
		}

//================================================================================
//  機能      : psbログ出力
//  処理説明  : LOG_PATH のログに日時付きで１行追加する（ERR はエラーログ）
//================================================================================
		public void psbログ出力(string strMsg)
		{
			psbログ書込(mstrPGMID + ".log", strMsg);
		}

		public void psbログ出力ERR_LOG(string strPGMID, string strMsg)
		{
			psbログ書込(strPGMID + "_ERR.log", strMsg);
		}

		public void psbログ出力ERR(string strPGMID, string strSQL)
		{
			psbログ書込(strPGMID + "_ERR.log", "SQLエラー : " + strSQL);
		}

		private void psbログ書込(string strFile, string strMsg)
		{
			// Path.Combine returns XmlLOG_PATH unchanged when it is absolute, so the setting may
			// be a folder under mstrPATH or a full path. This line throws if the settings were
			// never loaded.
			string strLOG_PATH = Path.Combine(mstrPATH, Xml初期設定.XmlLOG_PATH);
			// Creating a folder that already exists does nothing, so this runs on every write
			// without checking first.
			Directory.CreateDirectory(strLOG_PATH);
			// Each call opens the file, appends one timestamped line and closes it again.
			File.AppendAllText(Path.Combine(strLOG_PATH, strFile), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + " " + strMsg + Environment.NewLine);
		}

//================================================================================
//  機能      : FncGET_MSG
//  処理説明  : メッセージ (intNo1, intNo2) を mstrMsg_1 に取得。あれば True
//================================================================================
		public bool FncGET_MSG(int intNo1, int intNo2)
		{
			bool blnRtn;
			OracleCommand cmdOracle = new OracleCommand();
			// The two numbers are bound as :P0 and :P1 rather than pasted into the SQL text.
			cmdOracle.CommandText = "SELECT MSG_1 FROM MSG WHERE NO1 = :P0 AND NO2 = :P1";
			cmdOracle.Parameters.Add(new OracleParameter("P0", intNo1));
			cmdOracle.Parameters.Add(new OracleParameter("P1", intNo2));
			cmdOracle.Connection = mcnnMate;

			OracleDataReader readerOracle = cmdOracle.ExecuteReader();
			// Only the first matching row is read; any further rows for the same pair are ignored.
			blnRtn = readerOracle.Read();
			if (blnRtn)
			{
				mstrMsg_1 = readerOracle["MSG_1"].ToString();
			}
			readerOracle.Close();
			return blnRtn;
		}
	}
}
