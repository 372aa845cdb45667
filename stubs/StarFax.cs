//================================================================================
//  スタンドイン : スターＦＡＸ（FAX 装置を動かすプログラム）の ActiveX、AxSfwDoc と AxSTARFAX の代わり
//  処理説明     : FAX 装置は作り直さない。ファイルの仕事だけを本当に行う。
//                 送信作業フォルダ : 環境変数 STARFAX_SENDFOLDER（ないフォルダは取得できない）
//                 SFD ファイル     : TIFF をそのまま写したもの
//                 モニター         : 送信作業フォルダの STARFAX.MON があれば起動中（消すと終了）
//                 送信             : 送信作業フォルダの 送信記録.txt に 時刻、番号、ファイル、メッセージ
//================================================================================
using System;
using System.IO;

namespace StarFax
{
	public class AxSfwDoc
	{
		public void GetStarFaxSendFolder(ref string strFolder)
		{
			strFolder = fnc送信作業フォルダ();
		}

		public int ConvertStarFaxFile(string strTiffFile, string strSfdFile, short iAngle, short iSheetSize, short iBackColor, short iCoverType)
		{
			if (File.Exists(strTiffFile) == false)
			{
				return -1;
			}
			File.Copy(strTiffFile, strSfdFile, true);
			return 0;
		}

		internal static string fnc送信作業フォルダ()
		{
			string strFolder = Environment.GetEnvironmentVariable("STARFAX_SENDFOLDER");
			if (string.IsNullOrEmpty(strFolder) || Directory.Exists(strFolder) == false)
			{
				return "";
			}
			return strFolder;
		}
	}

	public class AxSTARFAX
	{
		public int MonStatus()
		{
			string strFolder = AxSfwDoc.fnc送信作業フォルダ();
			if (strFolder != "" && File.Exists(Path.Combine(strFolder, "STARFAX.MON")))
			{
				return 1;
			}
			return 0;
		}

		public int MonExec(int intMode)
		{
			string strFolder = AxSfwDoc.fnc送信作業フォルダ();
			if (strFolder == "")
			{
				return -1;
			}
			File.WriteAllText(Path.Combine(strFolder, "STARFAX.MON"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
			return 0;
		}

		public int FaxSendEx(string strMessage, string strFile, string strTelNo, string strOption)
		{
			if (File.Exists(strFile) == false || strTelNo == "")
			{
				return -1;
			}
			File.AppendAllText(Path.Combine(AxSfwDoc.fnc送信作業フォルダ(), "送信記録.txt"), DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "\t" + strTelNo + "\t" + strFile + "\t" + strMessage + Environment.NewLine);
			return 0;
		}
	}
}
