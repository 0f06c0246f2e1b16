/*
 * Starts the program: runs the Windows Forms message loop on a single-threaded apartment with
 * mainframe as the main window.
 */
using System;
using System.Windows.Forms;
namespace Screenplay_new{
	static class Program{
		[STAThread]
		static void Main(){
			Application.Run(new mainframe());
		}
	}
}
