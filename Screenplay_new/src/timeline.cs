/*
 * Keeps one tab per scene, each tab holding a DirectShowLibrary TimeLine in its Tag and a ListView
 * that lists that timeline's clips. Scene n counts from 1 and maps to tab n-1 and to the file
 * tlscene{n}.xml under the project's xml\timeline folder, so setPath and setProjectname must be
 * called before any file method. Clips come from the file dialog, from drag and drop, or from
 * audio{n}.xml through AudioOnTimline, and every change is followed by showClips. The scene
 * drop-down copies the tab titles through setDropDown, and events tell the owner about selection,
 * renaming, play, stop and hiding.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DirectShowLibrary;
namespace Screenplay_new.Timeline{
	/// <summary>
	/// The timeline window: one tab per scene, each holding that scene's DirectShowLibrary timeline.
	/// </summary>
	public class timeline : System.Windows.Forms.Form{
		public delegate void ScriptHiding();
		public event SceneSelection SceneSelected;
		public event SceneRenaming SceneRenamed;
		public event ScriptHiding ScriptHidden;
		public event ScenePlaying ScenePlayed;
		public event SceneStopping SceneStopped;
		private string path = "";
		private string projectname = "";
		private System.Windows.Forms.FlowLayoutPanel panel1;
		private System.Windows.Forms.ComboBox sceneBox;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.Button renameButton;
		private System.Windows.Forms.ComboBox trackBox;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.TabControl tabControl1;
		public timeline(){
			InitializeComponent();
			// The first track is preselected so that addMedia gets a real track index from the
			// start.
			trackBox.SelectedIndex = 0;
		}
		public void setPath(string path){this.path = path;}
		public void setProjectname(string projectname){this.projectname = projectname;}
		#region Scenes
		/// <summary>
		/// Adds a tab with a new empty timeline.
		/// </summary>
		public void addScene(){
			// The title counts the existing tabs: with two tabs, the new one is "Scene 3".
			addTab("Scene "+(tabControl1.TabPages.Count+1), new TimeLine());
		}
		private void addTab(string text, TimeLine scene){
			TabPage page = new TabPage(text);
			ListView list = new ListView();
			list.Dock = DockStyle.Fill;
			list.View = View.Details;
			list.FullRowSelect = true;
			list.Columns.Add("Track", 80);
			list.Columns.Add("File", 260);
			list.Columns.Add("Start frame", 80);
			list.Columns.Add("Length", 80);
			list.AllowDrop = true;
			list.DragEnter += new DragEventHandler(this.timeline_DragEnter);
			list.DragDrop += new DragEventHandler(this.timeline_DragDrop);
			page.Controls.Add(list);
			// scene() and showClips cast Tag back to TimeLine, so every tab must carry one.
			page.Tag = scene;
			tabControl1.TabPages.Add(page);
			showClips(page);
		}
		private TimeLine scene(int index){
			return (TimeLine)tabControl1.TabPages[index].Tag;
		}
		/// <summary>
		/// Lists the clips of a tab's timeline.
		/// </summary>
		private void showClips(TabPage page){
			// The ListView is the only control addTab puts on a tab, so it is at index 0.
			ListView list = (ListView)page.Controls[0];
			list.Items.Clear();
			foreach (MediaObject clip in ((TimeLine)page.Tag).getAllMediaObjects()){
				// The track column shows the kind with a 1-based index, so audio track 0 reads
				// "Audio 1". Backslashes become '/' so that Path.GetFileName also finds the name
				// where '/' is the separator.
				ListViewItem item = new ListViewItem(new string[]{clip.eKindOfMedia+" "+(clip.index+1), Path.GetFileName(clip.filename.Replace('\\','/')), clip.startFrame.ToString(), clip.frameCount.ToString()});
				item.Tag = clip;
				list.Items.Add(item);
			}
		}
		public void setDropDown(){
			sceneBox.Items.Clear();
			foreach (TabPage page in tabControl1.TabPages){sceneBox.Items.Add(page.Text);}
			// This copies the selected tab, which is -1 when there are no tabs.
			sceneBox.SelectedIndex = tabControl1.SelectedIndex;
		}
		public void selectScene(int index){
			if (index>=0 && index<tabControl1.TabPages.Count){tabControl1.SelectedIndex = index;}
		}
		public int getCurr(){return tabControl1.SelectedIndex;}
		public void removeTab(int index){
			if (index>=0 && index<tabControl1.TabPages.Count){tabControl1.TabPages.RemoveAt(index);}
		}
		public string getTabname(){
			return tabControl1.SelectedTab == null ? "" : tabControl1.SelectedTab.Text;
		}
		public void setTabname(string text){
			if (tabControl1.SelectedTab != null){
				tabControl1.SelectedTab.Text = text;
				setDropDown();
			}
		}
		/// <summary>
		/// Moves the scene at from to the place to, as the script editor did.
		/// </summary>
		public void MovingScene(int from, int to){
			// If either index is out of range, nothing moves. With three tabs, moving 0 to 2
			// removes the first tab and inserts it at 2 of the remaining two, which makes it last.
			if (from<0 || from>=tabControl1.TabPages.Count || to<0 || to>=tabControl1.TabPages.Count){return;}
			TabPage page = tabControl1.TabPages[from];
			tabControl1.TabPages.Remove(page);
			tabControl1.TabPages.Insert(to, page);
			// If the index changes, SelectedIndexChanged runs, which raises SceneSelected.
			tabControl1.SelectedIndex = to;
			setDropDown();
		}
		public void Clear(){
			tabControl1.TabPages.Clear();
			setDropDown();
		}
		#endregion
		#region Files
		private string timelineFile(int n){
			// n counts from 1, like the scene numbers passed to createTimeline and AudioOnTimline.
			return path+"\\"+projectname+"\\xml\\timeline\\tlscene"+n+".xml";
		}
		public void saveAll(){
			for (int n=1;n<=tabControl1.TabPages.Count;n++){createTimeline(n);}
		}
		/// <summary>
		/// Reads each tab's timeline back from its file.
		/// </summary>
		public void loadAll(){
			for (int i=0;i<tabControl1.TabPages.Count;i++){
				if (File.Exists(timelineFile(i+1))){
					// A tab whose file is missing keeps the timeline it already had.
					tabControl1.TabPages[i].Tag = new TimeLine(timelineFile(i+1));
					showClips(tabControl1.TabPages[i]);
				}
			}
		}
		/// <summary>
		/// Writes the timeline file of scene n.
		/// </summary>
		public void createTimeline(int n){
			if (n>=1 && n<=tabControl1.TabPages.Count){scene(n-1).saveTimeLine(timelineFile(n));}
		}
		/// <summary>
		/// Puts the spoken lines of scene n from audio{n}.xml on its first audio track, in place of
		/// the voice clips that were there.
		/// </summary>
		public void AudioOnTimline(int n){
			if (n<1 || n>tabControl1.TabPages.Count){return;}
			string voices = path+"\\"+projectname+"\\audio\\voice\\";
			TimeLine tl = scene(n-1);
			foreach (MediaObject clip in tl.getAllMediaObjects()){
				// Only voice clips are taken off: audio on track 0 whose file lies in the
				// project's voice folder. Other clips on that track stay.
				if (clip.eKindOfMedia == KindOfMedia.Audio && clip.index == 0 && clip.filename.StartsWith(voices)){tl.removeObject(clip, false);}
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(path+"\\"+projectname+"\\audio\\audio"+n+".xml");
			foreach (XmlElement audio in doc.SelectNodes("/sound/audio")){
				// tcbegin is in milliseconds. Multiplying before dividing keeps precision: at 25
				// fps, 2000 ms gives 2000*25/1000 = 50 frames, and any remainder is truncated.
				long frame = long.Parse(audio.GetAttribute("tcbegin"))*TimeLine.fps/1000;
				tl.addObject(new MediaObject(voices+audio.GetAttribute("filename"), KindOfMedia.Audio, 0, frame));
			}
			showClips(tabControl1.TabPages[n-1]);
		}
		/// <summary>
		/// Sound files are Audio, all others Image.
		/// </summary>
		public static KindOfMedia kindOf(string file){
			// The extension is lowercased first, so ".WAV" counts as Audio, and a file without an
			// extension is Image.
			string extension = Path.GetExtension(file).ToLower();
			return extension == ".wav" || extension == ".mp3" || extension == ".wma" ? KindOfMedia.Audio : KindOfMedia.Image;
		}
		/// <summary>
		/// Puts a file on the chosen track of the selected scene, after the last clip of that track.
		/// </summary>
		public void addMedia(string file){
			if (tabControl1.SelectedIndex<0){return;}
			KindOfMedia kind = kindOf(file);
			int index = trackBox.SelectedIndex;
			// trackBox offers three tracks, but each kind has its own track count, checked here.
			if (index >= (kind == KindOfMedia.Audio ? TimeLine.audioTracks : TimeLine.imageTracks)){
				MessageBox.Show(kind+" has no track "+(index+1));
				return;
			}
			TimeLine tl = scene(tabControl1.SelectedIndex);
			long end = 0;
			foreach (MediaObject clip in tl.getAllMediaObjects()){
				// end becomes the latest end frame on the track. Clips at 0 for 100 frames and at
				// 100 for 50 frames give 150, so the new clip starts at 150. An empty track starts
				// it at 0.
				if (clip.eKindOfMedia == kind && clip.index == index){end = Math.Max(end, clip.startFrame+clip.frameCount);}
			}
			tl.addObject(new MediaObject(file, kind, index, end));
			showClips(tabControl1.SelectedTab);
		}
		#endregion
		#region Events
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e){
			setDropDown();
			if (SceneSelected != null){SceneSelected();}
		}
		private void sceneBox_SelectionChangeCommitted(object sender, System.EventArgs e){
			// SelectionChangeCommitted fires only on a user's pick, so setDropDown setting
			// SelectedIndex does not come back here.
			tabControl1.SelectedIndex = sceneBox.SelectedIndex;
		}
		private void renameButton_Click(object sender, System.EventArgs e){
			if (tabControl1.SelectedTab != null && nameBox.Text.Trim() != ""){
				setTabname(nameBox.Text.Trim());
				if (SceneRenamed != null){SceneRenamed();}
			}
		}
		private void addButton_Click(object sender, System.EventArgs e){
			OpenFileDialog dlg = new OpenFileDialog();
			if (dlg.ShowDialog() == DialogResult.OK){addMedia(dlg.FileName);}
		}
		/// <summary>
		/// Removes the selected clip; the gap closes.
		/// </summary>
		private void removeButton_Click(object sender, System.EventArgs e){
			if (tabControl1.SelectedTab == null){return;}
			ListView list = (ListView)tabControl1.SelectedTab.Controls[0];
			if (list.SelectedItems.Count>0){
				// The item's Tag is the MediaObject that showClips stored.
				scene(tabControl1.SelectedIndex).removeObject((MediaObject)list.SelectedItems[0].Tag, true);
				showClips(tabControl1.SelectedTab);
			}
		}
		private void playButton_Click(object sender, System.EventArgs e){
			if (tabControl1.SelectedIndex<0){return;}
			// The selected scene's timeline file is written before ScenePlayed is raised.
			createTimeline(tabControl1.SelectedIndex+1);
			if (ScenePlayed != null){ScenePlayed();}
		}
		private void stopButton_Click(object sender, System.EventArgs e){
			if (SceneStopped != null){SceneStopped();}
		}
		private void timeline_DragEnter(object sender, DragEventArgs e){
			e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
		}
		/// <summary>
		/// Media dropped from the library go on the chosen track.
		/// </summary>
		private void timeline_DragDrop(object sender, DragEventArgs e){
			// The files are added one by one, so on the same track each file starts where the one
			// before it ended.
			foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop)){addMedia(file);}
		}
		protected override void OnFormClosing(FormClosingEventArgs e){
			if (e.CloseReason == CloseReason.UserClosing){
				// Closing by the user only hides the form, so the tabs and their timelines
				// survive. Other close reasons go ahead.
				e.Cancel = true;
				Hide();
				if (ScriptHidden != null){ScriptHidden();}
			}
			base.OnFormClosing(e);
		}
		#endregion
		private void InitializeComponent(){
			this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.sceneBox = new System.Windows.Forms.ComboBox();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.renameButton = new System.Windows.Forms.Button();
			this.trackBox = new System.Windows.Forms.ComboBox();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.playButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Height = 62;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[]{this.sceneBox, this.nameBox, this.renameButton, this.trackBox, this.addButton, this.removeButton, this.playButton, this.stopButton});
			this.sceneBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sceneBox.Width = 130;
			this.sceneBox.SelectionChangeCommitted += new System.EventHandler(this.sceneBox_SelectionChangeCommitted);
			this.nameBox.Width = 120;
			this.renameButton.Text = "Rename";
			this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
			this.trackBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.trackBox.Items.AddRange(new object[]{"Track 1", "Track 2", "Track 3"});
			this.trackBox.Width = 80;
			this.addButton.Text = "Add...";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			this.removeButton.Text = "Remove";
			this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
			this.playButton.Text = "Play";
			this.playButton.Click += new System.EventHandler(this.playButton_Click);
			this.stopButton.Text = "Stop";
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// timeline
			// 
			this.AllowDrop = true;
			this.ClientSize = new System.Drawing.Size(620, 260);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel1);
			this.Text = "Timeline";
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.timeline_DragEnter);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.timeline_DragDrop);
		}
	}
}
