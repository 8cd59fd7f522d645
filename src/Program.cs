/*
 * Runs Cwzz_CusAccBalanceList as the main form; closing it ends the application.
 */
using System;
using System.Windows.Forms;

namespace ZENLEREX.Client.Cwzz
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new Cwzz_CusAccBalanceList());
		}
	}
}
