/*
 * Looks up one numeric value in the SNAME table. The caller fills mudtSNAME[0] with the company,
 * MAIN and SUB keys and sets mcnnMate to an open connection. It then calls fncその他名_get and, when
 * that returns True, reads mdecVALUE1 back from the same element.
 */
using System;
using Oracle.DataAccess.Client;

namespace clsSNAME
{
//================================================================================
//  機能      : mclsSNAME
//  処理説明  : その他名称（SNAME）の取得
//================================================================================
	public class mclsSNAME
	{
		public struct Data
		{
			public int mintKAISYA;
			public int mintMAIN;
			public long mlngSUB;
			public decimal mdecVALUE1;
		}

		public OracleConnection mcnnMate;
		public clsCommDB.mclsCommDB mobjcommDB;
		/// <summary>
		/// Only element 0 is read or written; it carries both the input keys and the output value.
		/// </summary>
		public Data[] mudtSNAME = new Data[1];

//================================================================================
//  機能      : fncその他名_get
//  処理説明  : mudtSNAME(0) の 会社、MAIN、SUB の VALUE1 を取得。あれば True
//================================================================================
		public bool fncその他名_get()
		{
			bool blnRtn;
			OracleCommand cmdOracle = new OracleCommand();
			cmdOracle.CommandText = "SELECT VALUE1 FROM SNAME WHERE KAISYA = :P0 AND MAIN = :P1 AND SUB = :P2";
			cmdOracle.Parameters.Add(new OracleParameter("P0", mudtSNAME[0].mintKAISYA));
			cmdOracle.Parameters.Add(new OracleParameter("P1", mudtSNAME[0].mintMAIN));
			cmdOracle.Parameters.Add(new OracleParameter("P2", mudtSNAME[0].mlngSUB));
			cmdOracle.Connection = mcnnMate;

			OracleDataReader readerOracle = cmdOracle.ExecuteReader();
			blnRtn = readerOracle.Read();
			if (blnRtn)
			{
				// Convert.ToDecimal throws on DBNull, so a matching row whose VALUE1 is null
				// raises an exception instead of returning False.
				mudtSNAME[0].mdecVALUE1 = Convert.ToDecimal(readerOracle["VALUE1"]);
			}
			readerOracle.Close();
			return blnRtn;
		}
	}
}
