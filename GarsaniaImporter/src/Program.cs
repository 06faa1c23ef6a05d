/*
 * Settings are loaded before the main form starts, because the server client reads
 * Program.AppSettings on every request.
 */
using System;
using System.Windows.Forms;

namespace GarsaniaImporter
{
	public static class Program
	{
		public static AppSettings AppSettings = new AppSettings();

		[STAThread]
		public static void Main()
		{
			AppSettings = AppSettings.Load();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault( false );
			Application.Run( new MainForm() );
		}
	}
}
