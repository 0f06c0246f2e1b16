/*
 * A fixed dialog whose OK and Cancel buttons close it with that DialogResult. Enter and Escape
 * press them, and the caller positions it because StartPosition is Manual.
 */
using System.Windows.Forms;
namespace Screenplay_new.DataLoosing{
	/// <summary>
	/// Asks before unsaved data is lost: OK goes on, Cancel keeps it.
	/// </summary>
	public class AskClose : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		public AskClose(){
			InitializeComponent();
		}
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Size = new System.Drawing.Size(270, 40);
			this.label1.Text = "Unsaved data will be lost. Continue?";
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(120, 60);
			this.okButton.Text = "OK";
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(205, 60);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(294, 96);
			this.Controls.AddRange(new System.Windows.Forms.Control[]{this.label1, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Data loss";
		}
	}
}
