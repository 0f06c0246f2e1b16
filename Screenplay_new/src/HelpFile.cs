/*
 * Shows help.txt from the folder given to setPath in a read-only scrolling text box. It shows a
 * message naming the folder when the file is absent.
 */
using System.IO;
using System.Windows.Forms;
namespace Screenplay_new.Help{
	/// <summary>
	/// Shows help.txt, the help text shipped with the program, from the folder setPath gives.
	/// </summary>
	public class HelpFile : System.Windows.Forms.Form{
		private System.Windows.Forms.TextBox textBox1;
		public HelpFile(){
			InitializeComponent();
		}
		public void setPath(string path){
			string file = path+"\\help.txt";
			// Line endings are first made all \n and then all \r\n, so files saved with either
			// style show their line breaks in the TextBox.
			textBox1.Text = File.Exists(file) ? File.ReadAllText(file).Replace("\r\n","\n").Replace("\n","\r\n") : "help.txt is missing in "+path;
		}
		private void InitializeComponent(){
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox1.Multiline = true;
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ClientSize = new System.Drawing.Size(520, 420);
			this.Controls.Add(this.textBox1);
			this.Text = "Help";
		}
	}
}
