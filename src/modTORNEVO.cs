/*
 * Program-wide static state shared by every form: the program ID, the one mclsCommDB instance, the
 * print-range form, two DataTables and assorted flags, followed by typed copies of the 初期設定
 * settings. Nothing here assigns gobjCommDB or gFrmプリント範囲, so they stay null until other code sets
 * them. The typed settings keep their default zero, false or null until they are filled.
 */
using System.Data;

namespace TORNEVO
{
//================================================================================
//  機能      : modTORNEVO
//  処理説明  : プログラム全体の共通変数（VB のモジュール）
//================================================================================
	public static class modTORNEVO
	{
		public static string gstrPGMID = "TORNEVO";

		/// <summary>
		/// One shared instance, so every user of this field works with the same loaded settings and
		/// the same connection.
		/// </summary>
		public static clsCommDB.mclsCommDB gobjCommDB;
		public static frmTemplate gFrmプリント範囲;

		/// <summary>
		/// Both tables are created once, when the class is first used. Each starts empty with no
		/// columns and is never null.
		/// </summary>
		public static DataTable gdtbTable = new DataTable();
		public static DataTable gdtbTableMain = new DataTable();

		public static int gintRptType;
		public static int gintRow;
		public static int gintNotUse;
		public static int gintAddrType;
		public static int gintAddrSiire;
		public static bool gblnDebug;

		//- 初期設定
		public static int gintIni会社;
		public static int gintIni店舗;
		public static string gstrIni名称;
		public static int gintIni端末;
		public static string gstrIni端末名称;
		public static long glngIni担当者;
		public static int gintInt複数起動;
		public static string gstrIniオラクル;
		public static string gstrIniCSV_READ_PATH;
		public static string gstrIniCSV_READ_PATHLast;
		public static int gintIniCSV_READ_Last;
		public static string gstrIniCSV_WRITE_PATH;
		public static string gstrIniCSV_WRITE_PATHLast;
		public static int gintIniCSV_WRITE_Last;
		public static string gstrIniEXCEL_PATH;
		public static string gstrIniPDF_PATH;
		public static string gstrIniLOG_PATH;
		public static string gstrIniLOG;
		public static int gintIni端末Level;
		public static int gintIni担当Level;
		public static int gintIniメンテMode;
		/// <summary>
		/// The only bool among these settings, while its XML source Xml実行チェック is a string.
		/// </summary>
		public static bool gblnIni実行chk;
		public static int gintIniSuperPassWord;
		public static int gintIniPrintNo;
		public static int gintIni検索;
		public static int gintIni処理店舗;
		public static int gintIni週開始曜日;
		public static string gstrIniプリンター;
		public static int gintIni合計検証;
		public static int gintIni複数実行;
		public static int gintIni履歴実行;
		public static int gintIniMATE;
		public static int gintIni発仕分配;
		public static int gintIni伝票変更Pass;
		public static int gintIni伝票削除Pass;
		public static int gintIni下代表示;
	}
}
