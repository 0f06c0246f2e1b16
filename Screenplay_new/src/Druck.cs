using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace Screenplay_new.Druckfenster{
	/// <summary>
	/// The print window: the whole screenplay as it will print, the title page and then every scene.
	/// </summary>
	public class Druck : System.Windows.Forms.Form{
		private string[] lines;
		private int printed;
		private System.Windows.Forms.Button printButton;
		private System.Windows.Forms.RichTextBox page;
		private System.Drawing.Printing.PrintDocument document;
		public Druck(){
			InitializeComponent();
		}
		/// <summary>
		/// Shows the title page and each scene 1..scenes at the version: its name and its lines.
		/// </summary>
		public void setInhalt(string titlePage, string folder, int scenes, int version, string title, string author, string versionart){
			this.Text = "Print: "+title+" ("+versionart+") by "+author+", version "+version;
			page.Clear();
			if (File.Exists(titlePage)){page.LoadFile(titlePage);}
			for (int n=1;n<=scenes;n++){
				XmlDocument doc = new XmlDocument();
				doc.Load(folder+"\\xml\\scenes\\scene"+n+".xml");
				XmlNode scene = doc.SelectSingleNode("/scenes/scene[attribute::version='"+version+"']");
				if (scene == null){continue;}
				append("\n"+n+". "+scene.Attributes["name"].Value.ToUpper()+"\n", HorizontalAlignment.Left);
				foreach (XmlNode speech in scene.SelectNodes("speech")){
					append(speech.ChildNodes[0].InnerText.ToUpper(), HorizontalAlignment.Center);
					if (speech.ChildNodes[1].InnerText != ""){append("("+speech.ChildNodes[1].InnerText+")", HorizontalAlignment.Center);}
					append(speech.ChildNodes[2].InnerText+"\n", HorizontalAlignment.Center);
				}
			}
		}
		private void append(string text, HorizontalAlignment alignment){
			page.SelectionStart = page.TextLength;
			page.SelectionAlignment = alignment;
			page.AppendText(text+"\n");
		}
		private void printButton_Click(object sender, System.EventArgs e){
			if (PrinterSettings.InstalledPrinters.Count == 0){
				MessageBox.Show("No printer is installed on this machine.");
				return;
			}
			lines = page.Text.Split('\n');
			printed = 0;
			document.Print();
		}
		/// <summary>
		/// Prints the lines from where the last page ended, as many as fit.
		/// </summary>
		private void document_PrintPage(object sender, PrintPageEventArgs e){
			float y = e.MarginBounds.Top;
			while (printed<lines.Length){
				// An empty line is measured as a space, so that it takes a line's room.
				SizeF size = e.Graphics.MeasureString(lines[printed]==""?" ":lines[printed], page.Font, e.MarginBounds.Width);
				if (y+size.Height>e.MarginBounds.Bottom && y>e.MarginBounds.Top){break;}
				// Height 0 sets no limit: a rectangle just as high as measured clips the text away in Mono's printing.
				e.Graphics.DrawString(lines[printed], page.Font, Brushes.Black, new RectangleF(e.MarginBounds.Left, y, e.MarginBounds.Width, 0));
				y += size.Height;
				printed++;
			}
			e.HasMorePages = printed<lines.Length;
		}
		private void InitializeComponent(){
			this.printButton = new System.Windows.Forms.Button();
			this.page = new System.Windows.Forms.RichTextBox();
			this.document = new System.Drawing.Printing.PrintDocument();
			this.printButton.Dock = System.Windows.Forms.DockStyle.Top;
			this.printButton.Text = "Print";
			this.printButton.Click += new System.EventHandler(this.printButton_Click);
			this.page.Dock = System.Windows.Forms.DockStyle.Fill;
			this.page.ReadOnly = true;
			this.document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.document_PrintPage);
			this.ClientSize = new System.Drawing.Size(560, 600);
			this.Controls.Add(this.page);
			this.Controls.Add(this.printButton);
			this.Text = "Print";
		}
	}
}
