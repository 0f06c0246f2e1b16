/*
 * Keeps the project's media list: files are copied into the project's media folder, listed with a
 * kind and saved to xml\library.xml. Each list item holds the file name as its text and key, and
 * its full path in Tag. writeXml copies any file whose Tag still points outside this project's
 * media folder before it records the entry. Audio entries can be auditioned through one MP3Player.
 * Entries can be dragged out as file drops. Closing by the user hides the window and raises
 * ScriptHidden.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace Screenplay_new{
	/// <summary>
	/// The media library: the project's images and sounds, kept in its media folder and listed in xml\library.xml.
	/// </summary>
	public class MediaLibrary2 : System.Windows.Forms.Form{
		public delegate void ScriptHiding();
		public event ScriptHiding ScriptHidden;
		private string path = "";
		/// <summary>
		/// One player is shared by every play and stop.
		/// </summary>
		private MP3Player player = new MP3Player("library");
		private System.Windows.Forms.FlowLayoutPanel panel1;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ListView list;
		public MediaLibrary2(){
			InitializeComponent();
		}
		/// <summary>
		/// The project folder, savepath\title.
		/// </summary>
		public void setPath(string path){this.path = path;}
		/// <summary>
		/// Clears only the list; no files or XML are touched.
		/// </summary>
		public void Clear(){list.Items.Clear();}
		public void loadXml(){
			Clear();
			string file = path+"\\xml\\library.xml";
			// Without library.xml the list simply stays empty.
			if (!File.Exists(file)){return;}
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			// Each media element's file attribute is joined to this project's media folder. The
			// kind attribute is not read here, because addItem works it out again.
			foreach (XmlElement media in doc.SelectNodes("/library/media")){addItem(path+"\\media\\"+media.GetAttribute("file"));}
		}
		/// <summary>
		/// Writes the list; media still in another project's folder (after Save as) are copied into this one's.
		/// </summary>
		public void writeXml(){
			XmlDocument doc = new XmlDocument();
			XmlElement root = (XmlElement)doc.AppendChild(doc.CreateElement("library"));
			foreach (ListViewItem item in list.Items){
				string file = path+"\\media\\"+item.Text;
				// Tag differs from the expected path when the item was loaded under another
				// project folder. For example, after Save as the path changes from old\media\a.wav
				// to new\media\a.wav, the file is copied across and Tag is updated.
				if ((string)item.Tag != file){
					File.Copy((string)item.Tag, file, true);
					item.Tag = file;
				}
				XmlElement media = (XmlElement)root.AppendChild(doc.CreateElement("media"));
				media.SetAttribute("file", item.Text);
				// The kind written is the text of the Kind column.
				media.SetAttribute("kind", item.SubItems[1].Text);
			}
			doc.Save(path+"\\xml\\library.xml");
		}
		/// <summary>
		/// Copies a file into the project's media folder and lists it.
		/// </summary>
		public void addFile(string file){
			// Backslashes are turned into slashes before Path calls, so the name is split the same
			// way on any platform.
			string target = path+"\\media\\"+Path.GetFileName(file.Replace('\\','/'));
			// A file picked from inside the media folder is not copied onto itself.
			if (Path.GetFullPath(file.Replace('\\','/')) != Path.GetFullPath(target.Replace('\\','/'))){File.Copy(file, target, true);}
			addItem(target);
		}
		private void addItem(string file){
			string name = Path.GetFileName(file.Replace('\\','/'));
			// A name already listed is skipped; Name is set below as the key that ContainsKey
			// looks up.
			if (list.Items.ContainsKey(name)){return;}
			// The Kind column holds the text of what Timeline.timeline.kindOf returns for the file
			// name.
			ListViewItem item = new ListViewItem(new string[]{name, Timeline.timeline.kindOf(name).ToString()});
			item.Name = name;
			item.Tag = file;
			list.Items.Add(item);
		}
		#region Events
		private void addButton_Click(object sender, System.EventArgs e){
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = true;
			if (dlg.ShowDialog() == DialogResult.OK){
				foreach (string file in dlg.FileNames){addFile(file);}
			}
		}
		private void removeButton_Click(object sender, System.EventArgs e){
			// Only the first selected item is removed, and only from the list. The file stays in
			// the media folder, and library.xml changes on the next writeXml.
			if (list.SelectedItems.Count>0){list.Items.Remove(list.SelectedItems[0]);}
		}
		/// <summary>
		/// Plays the selected sound; a sound still playing is stopped first.
		/// </summary>
		private void playButton_Click(object sender, System.EventArgs e){
			// Only entries whose Kind reads exactly "Audio" are played.
			if (list.SelectedItems.Count == 0 || list.SelectedItems[0].SubItems[1].Text != "Audio"){return;}
			player.Stop();
			// Play's boolean result decides whether the status says Playing or Cannot play.
			statusLabel.Text = (player.Play((string)list.SelectedItems[0].Tag) ? "Playing " : "Cannot play ")+list.SelectedItems[0].Text;
		}
		private void stopButton_Click(object sender, System.EventArgs e){
			statusLabel.Text = player.Stop() ? "Stopped" : "Nothing is playing";
		}
		/// <summary>
		/// An entry dragged onto the timeline goes on its chosen track.
		/// </summary>
		private void list_ItemDrag(object sender, ItemDragEventArgs e){
			// The full path from Tag is offered as a one-file FileDrop, so any drop target that
			// accepts files can take it.
			list.DoDragDrop(new DataObject(DataFormats.FileDrop, new string[]{(string)((ListViewItem)e.Item).Tag}), DragDropEffects.Copy);
		}
		protected override void OnFormClosing(FormClosingEventArgs e){
			if (e.CloseReason == CloseReason.UserClosing){
				e.Cancel = true;
				Hide();
				if (ScriptHidden != null){ScriptHidden();}
			}
			base.OnFormClosing(e);
		}
		#endregion
		private void InitializeComponent(){
			this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.playButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.statusLabel = new System.Windows.Forms.Label();
			this.list = new System.Windows.Forms.ListView();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Height = 58;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[]{this.addButton, this.removeButton, this.playButton, this.stopButton, this.statusLabel});
			this.addButton.Text = "Add...";
			this.addButton.Width = 60;
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			this.removeButton.Text = "Remove";
			this.removeButton.Width = 60;
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			this.playButton.Text = "Play";
			this.playButton.Width = 60;
			this.playButton.Click += new System.EventHandler(this.playButton_Click);
			this.stopButton.Text = "Stop";
			this.stopButton.Width = 60;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			this.statusLabel.AutoSize = true;
			// 
			// list
			// 
			this.list.Dock = System.Windows.Forms.DockStyle.Fill;
			this.list.FullRowSelect = true;
			this.list.View = System.Windows.Forms.View.Details;
			this.list.Columns.Add("File", 160);
			this.list.Columns.Add("Kind", 60);
			this.list.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.list_ItemDrag);
			// 
			// MediaLibrary2
			// 
			this.ClientSize = new System.Drawing.Size(270, 400);
			this.Controls.Add(this.list);
			this.Controls.Add(this.panel1);
			this.Text = "Media library";
		}
	}
}
