/*
 * Shows one centred line of status text in a small fixed tool window, and SetMessage replaces that
 * text.
 */
using System.Windows.Forms;
namespace Screenplay_new.StatusWindow{
	/// <summary>
	/// A small window that tells what the program is busy with.
	/// </summary>
	public class StatusWindow : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		public StatusWindow(){
			InitializeComponent();
		}
		public void SetMessage(string message){
			label1.Text = message;
		}
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.ClientSize = new System.Drawing.Size(240, 60);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Status";
		}
	}
}
