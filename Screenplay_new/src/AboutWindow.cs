/*
 * Shows a fixed tool window with one label filling it. The label gives the program name, the
 * version Application.ProductVersion reports and a short description.
 */
using System.Windows.Forms;
namespace Screenplay_new.about{
	/// <summary>
	/// Tells what the program is and who made it.
	/// </summary>
	public class AboutWindow : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		public AboutWindow(){
			InitializeComponent();
			// The version is read when the window is built, so each new AboutWindow shows the
			// running build.
			label1.Text = "Screenplay_new "+Application.ProductVersion+"\n\nMultimedia screenplay software: write a screenplay scene by scene, turn its dialogue into speech, lay images and sound on a timeline per scene and play it.\n\nBuilt on the DirectShowLibrary by the developers of Screenplay_new.";
		}
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Padding = new System.Windows.Forms.Padding(10);
			this.ClientSize = new System.Drawing.Size(360, 160);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Text = "About";
		}
	}
}
