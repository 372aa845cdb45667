/*
 * Stands in for the VB My namespace. Main runs frmTORNEVO as the startup form on an STA thread.
 * Computer is one shared Microsoft.VisualBasic Computer object. Forms hands out a single default
 * frmView and frmDebug.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;

namespace TORNEVO.My
{
//================================================================================
//  機能      : My（VB の My.Computer、My.Forms とスタートアップフォーム）
//================================================================================
	internal static class MyProject
	{
		public static readonly Computer Computer = new Computer();

		[STAThread]
		public static void Main()
		{
			Application.Run(new frmTORNEVO());
		}

		//- 既定のインスタンス（破棄されていれば作り直す）
		public static class Forms
		{
			private static frmView m_frmView;
			private static frmDebug m_frmDebug;

			public static frmView frmView
			{
				get
				{
					// A disposed form cannot be shown again, so a new one replaces it; a form that
					// was only hidden is reused with its state.
					if (m_frmView == null || m_frmView.IsDisposed)
					{
						m_frmView = new frmView();
					}
					return m_frmView;
				}
			}

			public static frmDebug frmDebug
			{
				get
				{
					if (m_frmDebug == null || m_frmDebug.IsDisposed)
					{
						m_frmDebug = new frmDebug();
					}
					return m_frmDebug;
				}
			}
		}
	}
}
