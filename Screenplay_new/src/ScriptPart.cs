/*
 * Edits a screenplay scene by scene: each scene is a tab holding a grid of speaker, direction and
 * text, with a drop-down kept in step with the tabs. The owner sets name, author, paths, version
 * and scene count, then calls LoadAll to rebuild the tabs from scene{n}.xml at that version.
 * saveAll raises the version and appends every tab to its file as a new scene element. Scene
 * operations raise argument-less events, and handlers read the details back through getters such
 * as getCurr and getDelTab and the start and ende fields. One AudioComponent serves the voice
 * test, reading aloud and audio creation.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace Screenplay_new{
	/// <summary>
	/// The script editor: one tab per scene holding its speech lines, saved by version into scene{n}.xml.
	/// </summary>
	public class ScriptPart : System.Windows.Forms.Form{
		public delegate void ScriptHiding();
		/// <summary>
		/// Every event carries no data; handlers query this form for the affected scene.
		/// </summary>
		public event AudioCreation AudioCreated;
		public event SceneCreation SceneCreated;
		public event SceneSelection SceneSelected;
		public event SceneSelection1 SceneSelected1;
		public event SceneDeletion SceneDeleted;
		public event SceneRenaming SceneRenamed;
		public event ScritPrinting ScriptPrinted;
		public event ScriptHiding ScriptHidden;
		public event SceneMoving SceneMoved;
		/// <summary>
		/// Index of the moved scene before and after its move.
		/// </summary>
		public int start;
		public int ende;
		private string name = "";
		private string versionart = "";
		private string author = "";
		private string date = "";
		private string savepath = "";
		private string path = "";
		private int version;
		private int scenemax;
		/// <summary>
		/// Index of the tab last removed by DeleteScene, -1 until the first delete.
		/// </summary>
		private int deltab = -1;
		/// <summary>
		/// Shared speech engine; its voicelist, choose and alldlg fields are set before its calls.
		/// </summary>
		private AudioComponent speech = new AudioComponent();
		private System.Windows.Forms.FlowLayoutPanel panel1;
		private System.Windows.Forms.Button newButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button leftButton;
		private System.Windows.Forms.Button rightButton;
		private System.Windows.Forms.ComboBox sceneBox;
		private System.Windows.Forms.TextBox nameBox;
		private System.Windows.Forms.Button renameButton;
		private System.Windows.Forms.Button printButton;
		private System.Windows.Forms.Button audioButton;
		private System.Windows.Forms.ComboBox voiceBox;
		private System.Windows.Forms.Button voiceButton;
		private System.Windows.Forms.Button readButton;
		private System.Windows.Forms.TabControl tabControl1;
		public ScriptPart(){
			InitializeComponent();
			//fill the voice list
			speech.TextToSpeech(false, name, savepath, 0, version);
			foreach (string voice in speech.voicelist){voiceBox.Items.Add(voice);}
			if (voiceBox.Items.Count>0){voiceBox.SelectedIndex = 0;}
		}
		#region Project values
		/// <summary>
		/// Each of these four setters rebuilds the window title at once.
		/// </summary>
		public void setName(string name){this.name = name;showTitle();}
		public void setVersionart(string versionart){this.versionart = versionart;showTitle();}
		public void setAuthor(string author){this.author = author;showTitle();}
		public void setDate(string date){this.date = date;showTitle();}
		/// <summary>
		/// The folder that holds the project folder; audio files go under savepath\name\audio.
		/// </summary>
		public void setPath1(string savepath){this.savepath = savepath;}
		/// <summary>
		/// The scenes folder, ending with a backslash.
		/// </summary>
		public void setPath(string path){this.path = path;}
		/// <summary>
		/// saveAll raises this by one, and LoadAll loads only scenes carrying exactly this version.
		/// </summary>
		public void setVersion(int version){this.version = version;}
		public int getVersion(){return version;}
		/// <summary>
		/// Must match the number of scene files before LoadAll; createScene, DeleteScene and Clear
		/// keep it in step with the tabs.
		/// </summary>
		public void setScenemax(int scenemax){this.scenemax = scenemax;}
		public int getScenemax(){return scenemax;}
		private void showTitle(){
			this.Text = "Script: "+name+" ("+versionart+") by "+author+", "+date;
		}
		#endregion
		#region Scenes
		/// <summary>
		/// Number of the selected scene, from 1.
		/// </summary>
		public int getCurrentScene(){return tabControl1.SelectedIndex+1;}
		/// <summary>
		/// Index of the selected tab, -1 for none.
		/// </summary>
		public int getCurr(){return tabControl1.SelectedIndex;}
		/// <summary>
		/// Read by SceneDeleted handlers to learn which tab went.
		/// </summary>
		public int getDelTab(){return deltab;}
		public void selectScene(int index){
			// Indexes outside the tabs are ignored.
			if (index>=0 && index<tabControl1.TabPages.Count){tabControl1.SelectedIndex = index;}
		}
		public string getTabname(){
			// Returns an empty string when no tab exists.
			return tabControl1.SelectedTab == null ? "" : tabControl1.SelectedTab.Text;
		}
		public void setTabname(string text){
			if (tabControl1.SelectedTab != null){
				tabControl1.SelectedTab.Text = text;
				setDropDown();
			}
		}
		/// <summary>
		/// scenemax is raised first, so the new tab is named after the new count. With 3 scenes it
		/// becomes 4 and the tab reads "Scene 4". SceneCreated fires before the new tab is
		/// selected.
		/// </summary>
		public void createScene(){
			scenemax++;
			addTab("Scene "+scenemax);
			if (SceneCreated != null){SceneCreated();}
			tabControl1.SelectedIndex = tabControl1.TabPages.Count-1;
			setDropDown();
		}
		public void DeleteScene(){
			// Nothing happens when no tab is selected.
			if (tabControl1.SelectedIndex<0){return;}
			// Stored before removal so SceneDeleted handlers can read it through getDelTab.
			deltab = tabControl1.SelectedIndex;
			tabControl1.TabPages.RemoveAt(deltab);
			scenemax--;
			setDropDown();
			if (SceneDeleted != null){SceneDeleted();}
		}
		public void Clear(){
			tabControl1.TabPages.Clear();
			scenemax = 0;
			setDropDown();
		}
		private DataGridView addTab(string text){
			TabPage page = new TabPage(text);
			DataGridView grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			// These column names are the cell keys saveAll reads and the element names it writes.
			grid.Columns.Add("speaker","Speaker");
			grid.Columns.Add("direction","Direction");
			grid.Columns.Add("text","Text");
			// The Text column takes the width left over by the other two.
			grid.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			page.Controls.Add(grid);
			tabControl1.TabPages.Add(page);
			return grid;
		}
		private DataGridView grid(int index){
			// Relies on the grid from addTab being the page's first control.
			return (DataGridView)tabControl1.TabPages[index].Controls[0];
		}
		private void setDropDown(){
			sceneBox.Items.Clear();
			foreach (TabPage page in tabControl1.TabPages){sceneBox.Items.Add(page.Text);}
			// Mirrors the tab selection; -1 clears the drop-down when no tab is selected.
			sceneBox.SelectedIndex = tabControl1.SelectedIndex;
		}
		/// <summary>
		/// Moves the selected scene one place to the left (-1) or right (1).
		/// </summary>
		private void moveScene(int direction){
			// For example, with tab 2 selected and direction -1, to is 1. Moves past either end,
			// or with no selection, are ignored.
			int to = tabControl1.SelectedIndex+direction;
			if (tabControl1.SelectedIndex<0 || to<0 || to>=tabControl1.TabPages.Count){return;}
			// start and ende are set before the move and the event, so SceneMoved handlers can
			// read both.
			start = tabControl1.SelectedIndex;
			ende = to;
			TabPage page = tabControl1.SelectedTab;
			tabControl1.TabPages.Remove(page);
			tabControl1.TabPages.Insert(ende, page);
			tabControl1.SelectedIndex = ende;
			setDropDown();
			if (SceneMoved != null){SceneMoved();}
		}
		#endregion
		#region Files
		/// <summary>
		/// Writes every scene as a new version, and an empty audio list where there is none.
		/// </summary>
		public void saveAll(){
			// The version is raised once before the loop, so every scene of this save carries the
			// same new number. Older scene elements stay in each file.
			version++;
			for (int i=0;i<tabControl1.TabPages.Count;i++){
				// Files are numbered by current tab position, so a moved scene is saved under its
				// new number.
				string file = path+"scene"+(i+1)+".xml";
				XmlDocument doc = new XmlDocument();
				if (File.Exists(file)){doc.Load(file);}
				else{doc.AppendChild(doc.CreateElement("scenes"));}
				XmlElement scene = doc.CreateElement("scene");
				scene.SetAttribute("version", version.ToString());
				scene.SetAttribute("name", tabControl1.TabPages[i].Text);
				foreach (DataGridViewRow row in grid(i).Rows){
					// The grid's blank entry row is not saved.
					if (row.IsNewRow){continue;}
					XmlElement line = doc.CreateElement("speech");
					// The id counts this scene's speech elements, giving 1, 2, 3 in row order.
					line.SetAttribute("id", (scene.ChildNodes.Count+1).ToString());
					foreach (string part in new string[]{"speaker","direction","text"}){
						// Convert.ToString turns an empty cell's null into an empty string.
						line.AppendChild(doc.CreateElement(part)).InnerText = Convert.ToString(row.Cells[part].Value);
					}
					scene.AppendChild(line);
				}
				doc.DocumentElement.AppendChild(scene);
				doc.Save(file);
				string audio = savepath+"\\"+name+"\\audio\\audio"+(i+1)+".xml";
				// An existing audio list is kept; only a missing one is created empty.
				if (!File.Exists(audio)){File.WriteAllText(audio, "<sound/>");}
			}
		}
		/// <summary>
		/// Reads the current version of scenes 1 to the scene count.
		/// </summary>
		public void LoadAll(){
			// scenemax and version must be set before this, because they decide which files and
			// scene elements are read.
			tabControl1.TabPages.Clear();
			for (int n=1;n<=scenemax;n++){
				XmlDocument doc = new XmlDocument();
				XmlNode scene = null;
				if (File.Exists(path+"scene"+n+".xml")){
					doc.Load(path+"scene"+n+".xml");
					scene = doc.SelectSingleNode("/scenes/scene[attribute::version='"+version+"']");
				}
				// A missing file, or one without this version, still gets an empty tab named
				// "Scene n", so tab positions match scene numbers.
				DataGridView lines = addTab(scene == null ? "Scene "+n : scene.Attributes["name"].Value);
				if (scene == null){continue;}
				foreach (XmlNode line in scene.SelectNodes("speech")){
					// The child elements are read by position, in the speaker, direction, text
					// order that saveAll writes them.
					lines.Rows.Add(line.ChildNodes[0].InnerText, line.ChildNodes[1].InnerText, line.ChildNodes[2].InnerText);
				}
			}
			setDropDown();
		}
		/// <summary>
		/// Makes the voice files of scene n at the current version.
		/// </summary>
		public void CreateAudioFiles(int n){
			// The first argument is true here and false in the constructor and when reading aloud.
			speech.TextToSpeech(true, name, savepath, n, version);
		}
		#endregion
		#region Events
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e){
			// Raised for every tab change, including those made by code such as createScene and
			// moveScene.
			setDropDown();
			if (SceneSelected1 != null){SceneSelected1();}
		}
		private void sceneBox_SelectionChangeCommitted(object sender, System.EventArgs e){
			// Setting the tab also runs tabControl1_SelectedIndexChanged when the index changes,
			// so both selection events fire.
			tabControl1.SelectedIndex = sceneBox.SelectedIndex;
			if (SceneSelected != null){SceneSelected();}
		}
		private void newButton_Click(object sender, System.EventArgs e){createScene();}
		private void deleteButton_Click(object sender, System.EventArgs e){DeleteScene();}
		private void leftButton_Click(object sender, System.EventArgs e){moveScene(-1);}
		private void rightButton_Click(object sender, System.EventArgs e){moveScene(1);}
		private void renameButton_Click(object sender, System.EventArgs e){
			// A blank name, or no selected tab, leaves the scene unchanged and raises nothing.
			if (tabControl1.SelectedTab != null && nameBox.Text.Trim() != ""){
				setTabname(nameBox.Text.Trim());
				if (SceneRenamed != null){SceneRenamed();}
			}
		}
		private void printButton_Click(object sender, System.EventArgs e){
			if (ScriptPrinted != null){ScriptPrinted();}
		}
		private void audioButton_Click(object sender, System.EventArgs e){
			// Raised only while a scene is selected; the handler reads it through getCurrentScene
			// or getCurr.
			if (tabControl1.SelectedIndex>=0 && AudioCreated != null){AudioCreated();}
		}
		/// <summary>
		/// Speaks the test sentence with the chosen voice.
		/// </summary>
		private void voiceButton_Click(object sender, System.EventArgs e){
			if (voiceBox.SelectedIndex>=0){
				// The chosen voice is stored in the shared engine, so later reading uses it too.
				speech.choose = voiceBox.SelectedIndex;
				speech.CreateVoice(0);
			}
		}
		/// <summary>
		/// Reads the lines of the selected scene aloud with the chosen voice.
		/// </summary>
		private void readButton_Click(object sender, System.EventArgs e){
			if (tabControl1.SelectedIndex<0){return;}
			ArrayList lines = new ArrayList();
			foreach (DataGridViewRow row in grid(tabControl1.SelectedIndex).Rows){
				if (row.IsNewRow){continue;}
				// Each non-empty row becomes a Dialog with ids from 1. The Direction column is not
				// spoken, and with no voice chosen, voice 0 is used.
				Dialog line = new Dialog();
				line.id = lines.Count+1;
				line.speaker = Convert.ToString(row.Cells[0].Value);
				line.dialogue = Convert.ToString(row.Cells[2].Value);
				line.voice = Math.Max(0, voiceBox.SelectedIndex);
				lines.Add(line);
			}
			speech.alldlg = lines;
			speech.TextToSpeech(false, name, savepath, getCurrentScene(), version);
		}
		/// <summary>
		/// Closing hides the editor, so the main frame can uncheck its menu entry.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e){
			// Cancelling the close keeps the tabs and their text for the next time the window is
			// shown.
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
			this.newButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.leftButton = new System.Windows.Forms.Button();
			this.rightButton = new System.Windows.Forms.Button();
			this.sceneBox = new System.Windows.Forms.ComboBox();
			this.nameBox = new System.Windows.Forms.TextBox();
			this.renameButton = new System.Windows.Forms.Button();
			this.printButton = new System.Windows.Forms.Button();
			this.audioButton = new System.Windows.Forms.Button();
			this.voiceBox = new System.Windows.Forms.ComboBox();
			this.voiceButton = new System.Windows.Forms.Button();
			this.readButton = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Height = 62;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[]{this.newButton, this.deleteButton, this.leftButton, this.rightButton, this.sceneBox, this.nameBox, this.renameButton, this.printButton, this.audioButton, this.voiceBox, this.voiceButton, this.readButton});
			this.newButton.Text = "New scene";
			this.newButton.Click += new System.EventHandler(this.newButton_Click);
			this.deleteButton.Text = "Delete scene";
			this.deleteButton.Width = 85;
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			this.leftButton.Text = "<";
			this.leftButton.Width = 25;
			this.leftButton.Click += new System.EventHandler(this.leftButton_Click);
			this.rightButton.Text = ">";
			this.rightButton.Width = 25;
			this.rightButton.Click += new System.EventHandler(this.rightButton_Click);
			this.sceneBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sceneBox.Width = 130;
			this.sceneBox.SelectionChangeCommitted += new System.EventHandler(this.sceneBox_SelectionChangeCommitted);
			this.nameBox.Width = 120;
			this.renameButton.Text = "Rename";
			this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
			this.printButton.Text = "Print";
			this.printButton.Click += new System.EventHandler(this.printButton_Click);
			this.audioButton.Text = "Create audio";
			this.audioButton.Width = 85;
			this.audioButton.Click += new System.EventHandler(this.audioButton_Click);
			this.voiceBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.voiceBox.Width = 160;
			this.voiceButton.Text = "Test voice";
			this.voiceButton.Click += new System.EventHandler(this.voiceButton_Click);
			this.readButton.Text = "Read aloud";
			this.readButton.Click += new System.EventHandler(this.readButton_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// ScriptPart
			// 
			this.ClientSize = new System.Drawing.Size(720, 400);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel1);
			this.Text = "Script";
		}
	}
}
