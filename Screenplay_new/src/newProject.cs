/*
 * A dialog that collects a project name, author and version. OK and Cancel close it with their
 * dialog results, and the getters read the boxes afterwards, trimming only the name. setLanguage
 * can replace the title and the three labels with texts from language.xml. Without that file or a
 * matching element, the English defaults set in InitializeComponent stay.
 */
using System.IO;
using System.Windows.Forms;
namespace Screenplay_new{
	/// <summary>
	/// Asks for the name, author and version of a new project.
	/// </summary>
	public class newProject : System.Windows.Forms.Form{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.TextBox authorBox;
		private System.Windows.Forms.TextBox versionBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		public newProject(){
			InitializeComponent();
		}
		public string getProjectname(){return nameBox.Text.Trim();}
		public string getAuthor(){return authorBox.Text;}
		public string getVersion(){return versionBox.Text;}
		/// <summary>
		/// Sets the title and labels from language/{language}/newproject in language.xml.
		/// </summary>
		public void setLanguage(string language){
			if (File.Exists("language.xml")){
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load("language.xml");
				// The index i is the label id: id 0 renames the window title and ids 1 to 3 the
				// three labels. For example, a label element with id 2 and a name attribute
				// replaces the Author text.
				Control[] texts = {this, label1, label2, label3};
				for (int i=0;i<texts.Length;i++){
					System.Xml.XmlNode node = doc.SelectSingleNode("language/"+language+"/newproject/label[attribute::id='"+i+"']");
					if (node != null){texts[i].Text = node.Attributes["name"].Value;}
				}
			}
		}
		private void InitializeComponent(){
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.authorBox = new System.Windows.Forms.TextBox();
			this.versionBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1.Location = new System.Drawing.Point(12, 15);
			this.label1.Size = new System.Drawing.Size(90, 20);
			this.label1.Text = "Project name";
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Size = new System.Drawing.Size(90, 20);
			this.label2.Text = "Author";
			this.label3.Location = new System.Drawing.Point(12, 75);
			this.label3.Size = new System.Drawing.Size(90, 20);
			this.label3.Text = "Version";
			this.nameBox.Location = new System.Drawing.Point(105, 12);
			this.nameBox.Size = new System.Drawing.Size(180, 20);
			this.authorBox.Location = new System.Drawing.Point(105, 42);
			this.authorBox.Size = new System.Drawing.Size(180, 20);
			this.versionBox.Location = new System.Drawing.Point(105, 72);
			this.versionBox.Size = new System.Drawing.Size(180, 20);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(120, 105);
			this.okButton.Text = "OK";
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(205, 105);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(297, 140);
			this.Controls.AddRange(new System.Windows.Forms.Control[]{this.label1, this.label2, this.label3, this.nameBox, this.authorBox, this.versionBox, this.okButton, this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "New project";
		}
	}
}
