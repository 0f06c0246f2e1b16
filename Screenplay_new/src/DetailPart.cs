using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace Screenplay_new{
	/// <summary>
	/// The project's details from its project file, and its title page.
	/// </summary>
	public class DetailPart : System.Windows.Forms.Form{
		public delegate void ScriptHiding();
		public event ScriptHiding ScriptHidden;
		private string title = "";
		private string path = "";
		private System.Windows.Forms.ListBox detailsBox;
		private System.Windows.Forms.RichTextBox titlePage;
		public DetailPart(){
			InitializeComponent();
		}
		public void setTitle(string title){this.title = title;}
		/// <summary>
		/// The save path, where the project file title.xml lies.
		/// </summary>
		public void setPath(string path){this.path = path;}
		/// <summary>
		/// Shows title, author, version, current version, scenes and every saved version with its time.
		/// </summary>
		public void loadProject(){
			detailsBox.Items.Clear();
			XmlDocument doc = new XmlDocument();
			doc.Load(path+"\\"+title+".xml");
			XmlElement project = doc.DocumentElement;
			detailsBox.Items.Add("Title: "+project.GetAttribute("name"));
			detailsBox.Items.Add("Author: "+project.GetAttribute("author"));
			detailsBox.Items.Add("Version: "+project.GetAttribute("version"));
			detailsBox.Items.Add("Current version: "+project.GetAttribute("currentversion"));
			detailsBox.Items.Add("Scenes: "+project.GetAttribute("scenemaximum"));
			foreach (XmlElement version in project.SelectNodes("version")){
				detailsBox.Items.Add("Version "+version.GetAttribute("id")+" saved "+version.GetAttribute("time"));
			}
		}
		/// <summary>
		/// Shows the title page, xml\first.rtf.
		/// </summary>
		public void showRR(){
			string file = path+"\\"+title+"\\xml\\first.rtf";
			if (File.Exists(file)){titlePage.LoadFile(file);}
		}
		protected override void OnFormClosing(FormClosingEventArgs e){
			if (e.CloseReason == CloseReason.UserClosing){
				e.Cancel = true;
				Hide();
				if (ScriptHidden != null){ScriptHidden();}
			}
			base.OnFormClosing(e);
		}
		private void InitializeComponent(){
			this.detailsBox = new System.Windows.Forms.ListBox();
			this.titlePage = new System.Windows.Forms.RichTextBox();
			this.detailsBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.detailsBox.Height = 150;
			this.titlePage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titlePage.ReadOnly = true;
			this.ClientSize = new System.Drawing.Size(420, 520);
			this.Controls.Add(this.titlePage);
			this.Controls.Add(this.detailsBox);
			this.Text = "Details";
		}
	}
}
