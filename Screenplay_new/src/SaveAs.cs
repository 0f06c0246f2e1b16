/*
 * Asks for a new project name in a fixed dialog. OK and Cancel close it with that DialogResult,
 * and Enter and Escape press them.
 */
using System.Windows.Forms;
namespace Screenplay_new.SaveAs{
	/// <summary>
	/// Asks for the name under which the project is saved again.
	/// </summary>
	public class saveas : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		public saveas(){
			InitializeComponent();
		}
		/// <summary>
		/// Returns the trimmed text, which is empty when nothing or only spaces were typed.
		/// </summary>
		public string getProjectname(){
			return nameBox.Text.Trim();
		}
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Size = new System.Drawing.Size(90, 20);
			this.label1.Text = "New name";
			this.nameBox.Location = new System.Drawing.Point(105, 12);
			this.nameBox.Size = new System.Drawing.Size(180, 20);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(120, 45);
			this.okButton.Text = "OK";
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(205, 45);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(297, 80);
			this.Controls.AddRange(new System.Windows.Forms.Control[]{this.label1, this.nameBox, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Save as";
		}
	}
}
