/*
 * Acts as the MDI workspace that owns every child window of the screenplay editor: the script
 * editor, timeline, media library, detail editor and media player. The constructor checks the
 * startup files, sizes the frame to the primary screen, applies menu and dialog texts from
 * language.xml, and subscribes to the child forms' events. Scene changes are relayed both ways
 * between script editor and timeline, and the hide events of child windows clear the matching menu
 * check marks. New, load, save-as and print hand the configured save path and the project title to
 * each child, which build their folder paths from them; a project counts as open when MyProject's
 * version id (new/load/save) or pid (toggles, scenes, print) is nonzero. Saving goes through
 * saveAll, where the version id flows from the script part back into the project file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
/// <summary>
/// Main Form of the -- BELRELIO Multimedia Screenplay Software --
/// sets the workspace, main menu and the language, controls all childforms.
/// </summary>
namespace Screenplay_new{
	/// <summary>
	/// Initial Forms class.
	/// </summary>
	public class mainframe : System.Windows.Forms.Form{
		#region Instances
		/// <summary>
		/// Designer component container; Dispose releases it only after the close confirmation
		/// returns OK.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Configuration object; the constructor calls setLanguage and setSavepath on it before any
		/// of its getters are read, and every project path below starts with getSavepath().
		/// </summary>
		public config myConf = new config();
		/// <summary>
		/// Project metadata shared by all handlers; a version id of 0 makes new/load skip the
		/// data-loss question and saveAll do nothing, and a pid of 0 makes the window toggles,
		/// scene commands and printing do nothing.
		/// </summary>
		public project MyProject = new project();
		/// <summary>
		/// The child forms are created once with the frame and reused for every project; new and
		/// load clear the script part, timeline and library instead of recreating them.
		/// </summary>
		public ScriptPart MyScriptPart = new ScriptPart();
		public DetailPart MyDetailPart = new DetailPart();
		public MediaLibrary2 MyMediaLibrary = new MediaLibrary2();
		public Timeline.timeline tl = new Timeline.timeline();
		/// <summary>
		/// The media player is disposed, not hidden, when it is toggled off or when audio is
		/// created while it is visible, but this field keeps the same reference.
		/// </summary>
		public MediaPlayer.Form2 mp = new MediaPlayer.Form2();
		/// <summary>
		/// Localized message texts filled by setDialog and returned by getDialog for the keys
		/// "error1" and "error2".
		/// </summary>
		private string dialog1;
		private string dialog2;
		#endregion
		#region Toolstrip Controls
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButton1;
		private System.Windows.Forms.ToolStripMenuItem createSceneToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteSceneToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButton2;
		private System.Windows.Forms.ToolStripMenuItem scriptToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem timelineToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mediaplayerToolStripMenuItem;		
		private System.Windows.Forms.ToolStripMenuItem libraryToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem detailToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButton3;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton2;
		private System.Windows.Forms.ToolStripButton toolStripButton4;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		public Thread mythread;
		#endregion
		/// <summary>
		/// Startup order: file check, designer controls, screen size, configuration, localized
		/// texts, then event wiring, so handlers only attach once all controls exist.
		/// </summary>
		public mainframe(){
			// Both startup files are looked up by bare name, so they resolve against the process's
			// current working directory.
			if (!File.Exists("language.xml")||!File.Exists("config.xml")){
					MessageBox.Show("Missing Startup-Files");
					Application.ExitThread();
					Application.Exit();
				}
			// Must precede setLanguage below, which writes the Text of the toolstrip items this
			// call creates.
			InitializeComponent();
			//Set the size of the frame
			this.Size=Screen.PrimaryScreen.Bounds.Size;
			//Set the language and savelocation of configfile
			myConf.setLanguage();
			myConf.setSavepath();
			//initialise the stuff
			setLanguage(myConf.getLanguage());
			// Menu texts and dialog texts are read from the same language code returned by the
			// configuration.
			setDialog(myConf.getLanguage());
			//Eventhandling
			MyScriptPart.AudioCreated            += new AudioCreation(this.MyScriptPart_AudioCreated);
			MyScriptPart.SceneCreated            +=new SceneCreation(this.MyScriptPart_SceneCreated);
			MyScriptPart.SceneSelected           +=new SceneSelection(this.MyScriptPart_SceneSelected);
			MyScriptPart.SceneSelected1          +=new SceneSelection1(this.MyScriptPart_SceneSelected1);
			MyScriptPart.SceneDeleted            +=new SceneDeletion(this.MyScriptPart_SceneDeleted);
			MyScriptPart.SceneRenamed            +=new SceneRenaming(this.MyScriptPart_SceneRenamed);
			MyScriptPart.ScriptPrinted           +=new ScritPrinting(this.MyScriptPart_ScriptPrinted);
			MyScriptPart.ScriptHidden            +=new ScriptPart.ScriptHiding(this.MyScriptPart_ScriptHidden);
			MyScriptPart.SceneMoved              +=new SceneMoving(this.MyScriptPart_SceneMoved);
			// Timeline events; selection and renaming flow back into the script editor, play and
			// stop drive the media player.
			tl.SceneSelected                     +=new Timeline.SceneSelection(this.tl_SceneSelected);
			tl.SceneRenamed                      +=new SceneRenaming(this.tl_SceneRenamed);
			tl.ScriptHidden                      +=new Timeline.timeline.ScriptHiding(this.tl_ScriptHidden);
			tl.ScenePlayed                       +=new Timeline.ScenePlaying(this.tl_ScenePlayed);
			tl.SceneStopped                      +=new Timeline.SceneStopping(this.tl_SceneStopped);
			MyMediaLibrary.ScriptHidden          +=new MediaLibrary2.ScriptHiding(this.MyMediaLibrary_ScriptHidden);
			MyDetailPart.ScriptHidden            +=new DetailPart.ScriptHiding(this.MyDetailPart_ScriptHidden);
			mp.ScriptHidden                      +=new MediaPlayer.Form2.ScriptHiding(this.mp_ScriptHidden);
		}
		/// <summary>
		/// tab has been moved in scriptpart, changes made in timeline
		/// </summary>
		private void MyScriptPart_SceneMoved() {
			// Forwards the moved scene's old and new positions, as held by the script part's start
			// and ende fields, so the timeline reorders in step.
			tl.MovingScene(MyScriptPart.start, MyScriptPart.ende);
		}

		/// <summary>
		/// Plays the whole project: the player is told the scene count from the script part, builds
		/// its timeline, then plays all scenes before being shown.
		/// </summary>
		private void tl_SceneStopped() {
			mp.setScene(MyScriptPart.getScenemax());
			mp.setTimeline();
			mp.playAll();
			mp.Show();
		}
		/// <summary>
		/// scene has been selected in timeline, updating mediaplayer
		/// </summary>
		private void tl_ScenePlayed() {
			//check, if the selected scene has an associated video
			if (File.Exists(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\timeline\\tlscene"+MyScriptPart.getCurrentScene()+".xml")){
				// The scene file is only loaded when it exists; for scene 3 the path is
				// <savepath>\<title>\xml\timeline\tlscene3.xml. snr keeps that scene number for
				// building the path.
				snr = MyScriptPart.getCurrentScene();
				mp.Show();
				mp.setTimeline();
				mp.loadTimeline(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\timeline\\tlscene"+snr+".xml");
			}
		}
		/// <summary>
		/// Scene number last sent to the media player; assigned only in tl_ScenePlayed.
		/// </summary>
		private int snr;
		/// <summary>
		/// Mediaplayer-Window has been closed, updating the checkbox on the menu
		/// </summary>
		private void mp_ScriptHidden() {
			// Each of these hide handlers only clears its menu check mark, so the next toggle
			// click shows the window again.
			mediaplayerToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// Detailedit-Window has been closed, updating the checkbox on the menu
		/// </summary>
		private void MyDetailPart_ScriptHidden() {
			detailToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// Timeline-Window has been closed, updating the checkbox on the menu
		/// </summary>
		private void tl_ScriptHidden() {
			timelineToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// MediaLibrary-Window has benn closed, updating the checkbox on the menu
		/// </summary>
		private void MyMediaLibrary_ScriptHidden() {
			libraryToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// Scripteditor-Window has been closed, updating the checkbox on the menu
		/// </summary>
		private void MyScriptPart_ScriptHidden() {
			scriptToolStripMenuItem.Checked = false;
		}
		/// <summary>
		/// Scriptpart-Window has a Print requested for printing, preparing the file
		/// </summary>
		private void MyScriptPart_ScriptPrinted() {
			// Printing is routed through the shared printing method, which does nothing while no
			// project has a pid.
			printing();	
		}
		/// <summary>
		/// Scripteditor has a Audiocreation requested, preparing files
		/// </summary>
		public void MyScriptPart_AudioCreated() {
			// A visible player is disposed so it is not left showing the timeline that is about to
			// change.
			if (mp.Visible){mp.Dispose();}
			//clear playback-window and timeline-mediaplayer
			int w = Screen.PrimaryScreen.Bounds.Width/2, h = Screen.PrimaryScreen.Bounds.Height/2;
			Screenplay_new.StatusWindow.StatusWindow sw = new Screenplay_new.StatusWindow.StatusWindow();
			sw.MdiParent = this;sw.Location = new Point(w,h);
			sw.SetMessage("Creating Audio files...");
			// DoEvents lets the status window paint before the blocking save and audio work starts
			// on the UI thread.
			sw.Show();Application.DoEvents();
			// The script part saves first so that its version id, read on the next line, is the
			// one the project file records.
			MyScriptPart.saveAll();//Save all before create Files
			DateTime dat = DateTime.Now;
			String ts = dat.ToString();
			MyProject.setVersionid(MyScriptPart.getVersion());
			MyProject.setTimestamp(ts);
			// The scene count written here comes from the script part, not from MyProject's stored
			// scene maximum.
			MyProject.saveProject(myConf.getSavepath(),MyProject.getProcettitle(),MyProject.getAuthor(),MyProject.getTimestamp(),MyProject.getOwner(),MyProject.getDescription(),MyProject.getVersion(),MyProject.getVersionid(),MyScriptPart.getScenemax(),MyProject.getPid());
			// One-second pause on the UI thread before audio generation starts.
			Thread.Sleep(1000);
			// Audio is generated only for the current scene and then placed on that scene's
			// timeline audio track.
			MyScriptPart.CreateAudioFiles(MyScriptPart.getCurrentScene());//Create files and Place on Timeline-Audiotrack
			// The first status window is replaced by a second one that shows completion for one
			// second before the timeline is updated.
			sw.Dispose();
			sw = new Screenplay_new.StatusWindow.StatusWindow();
			sw.MdiParent = this;sw.Location = new Point(w,h);
			sw.SetMessage("Files created...");
			sw.Show();Application.DoEvents();System.Threading.Thread.Sleep(1000);
			// The timeline places the generated audio for the same current scene the files were
			// created for.
			tl.AudioOnTimline(MyScriptPart.getCurrentScene());
			sw.Dispose();
		}
		/// <summary>
		/// Scripteditor has a new Scene created, notifying timeline
		/// </summary>
		public void MyScriptPart_SceneCreated() {
			// The new scene is added before the drop-down is rebuilt, so the list includes it.
			tl.addScene();
			tl.setDropDown();
		}
		/// <summary>
		/// Scripteditor Scene (Window) has been selected, notifying timeline
		/// </summary>
		public void MyScriptPart_SceneSelected() {
			//selected from dropdown menu, updating timeline
			if (MyScriptPart.getCurr()>=0){
				// getCurr() below 0 means no scene is selected, and the timeline is then left
				// untouched; the tab-control variant below uses the same guard.
				tl.selectScene(MyScriptPart.getCurr());
			}
		}
		/// <summary>
		/// Scripteditor Scene (tabcontrol) has been selected, notifying timeline
		/// </summary>
		public void MyScriptPart_SceneSelected1() {
			//selected from tabtemplate, updating timeline
			if (MyScriptPart.getCurr()>=0){
				tl.selectScene(MyScriptPart.getCurr());
			}
		}
		/// <summary>
		/// Timeline Scene has been selected, notifying scripteditor
		/// </summary>
		public void tl_SceneSelected() {
			// Same guard in the other direction: a negative timeline index never reaches the
			// script editor.
			if (tl.getCurr()>=0){
				MyScriptPart.selectScene(tl.getCurr());
			}
		}
		/// <summary>
		/// Scene in Scripteditor has been deleted, notifying timeline
		/// </summary>
		public void MyScriptPart_SceneDeleted() {
			// The tab index comes from the script part's getDelTab, and the drop-down is rebuilt
			// after removal so the deleted scene drops out of it.
			tl.removeTab(MyScriptPart.getDelTab());
			tl.setDropDown();
		}
		/// <summary>
		/// Scripteditor has a Scene renamed, notifying timeline
		/// </summary>
		public void MyScriptPart_SceneRenamed() {
			// The new name is copied as a whole from one side to the other; tl_SceneRenamed below
			// does the reverse.
			tl.setTabname(MyScriptPart.getTabname());
		}
		/// <summary>
		/// Timeline Scene has been renamed, notifying scripteditor
		/// </summary>
		private void tl_SceneRenamed() {
			MyScriptPart.setTabname(tl.getTabname());
		}
		#region Menu
		/// <summary>
		/// User wants to create a new project, checking salable data etc...
		/// </summary>
		public void newToolStripMenuItem_Click(object sender, System.EventArgs e) {
			// i is an abort flag: 0 continues with project creation, 1 means the user declined to
			// discard the open project.
			int i = 0;
			// A nonzero version id means a project is open, so the user is asked before its
			// windows are cleared.
			if (MyProject.getVersionid()!=0){
				Screenplay_new.DataLoosing.AskClose sda = new Screenplay_new.DataLoosing.AskClose();
				int w,h;
				w = (Screen.PrimaryScreen.Bounds.Width/2);
				h = Screen.PrimaryScreen.Bounds.Height/2;
				sda.Location = new Point(w,h);
				if (sda.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					//continue dataloosing, delete old data
					MyScriptPart.Clear();
					tl.Clear();
					MyMediaLibrary.Clear();
					i=0;
				}
				else{
					//abort the process
					i=1;
					}
			}
			if (i==0){
				//creating new Project and all childforms.
				newProject newp = new newProject();
				newp.setLanguage(myConf.getLanguage());
				if (newp.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					// The project file is <savepath>\<name>.xml; when it already exists, error1 is
					// shown and this handler calls itself, reopening the dialog until a free name
					// is given or the dialog is cancelled.
					if (!File.Exists(myConf.getSavepath()+"\\"+newp.getProjectname()+".xml")){
						//set the project Data
						DateTime dat =DateTime.Now;
						String ts = dat.ToString();
						MyProject.setAuthor(newp.getAuthor());
						MyProject.setProjecttitle(newp.getProjectname());
						MyProject.setVersion(newp.getVersion());
						// A fresh project starts at version id 1, pid 1, no scenes, and empty
						// description and owner.
						MyProject.setVersionid(1);
						MyProject.setDescription("");
						MyProject.setOwner("");
						MyProject.setPid(1);
						MyProject.setScenemax(0);
						MyProject.setTimestamp(ts);
						// createProject runs before createDeckplatt, which writes first.rtf into
						// this project's xml folder.
						MyProject.createProject(myConf.getSavepath(),MyProject.getProcettitle(),MyProject.getAuthor(),MyProject.getTimestamp(),MyProject.getOwner(),MyProject.getDescription(),MyProject.getVersion(),MyProject.getVersionid(),MyProject.getScenemax(),MyProject.getPid());
						//set the winodws
						newp.Dispose();
						createDeckplatt();
						//Scripteditor
						MyScriptPart.setName(MyProject.getProcettitle());
						MyScriptPart.setVersionart(MyProject.getVersion());
						MyScriptPart.setAuthor(MyProject.getAuthor());
						MyScriptPart.setDate(MyProject.getTimestamp());
						MyScriptPart.setPath1(myConf.getSavepath());
						// Scene files live in <savepath>\<name>\xml\scenes\ with a trailing
						// backslash, e.g. savepath C:\sp and name Film give
						// C:\sp\Film\xml\scenes\.
						MyScriptPart.setPath(myConf.getSavepath()+"\\"+newp.getProjectname()+"\\xml\\scenes\\");
						MyScriptPart.setVersion(MyProject.getVersionid());
						MyScriptPart.setScenemax(MyProject.getScenemax());
						MyScriptPart.Show();
						// MdiParent is assigned after Show here; the load handler uses the same
						// order.
						MyScriptPart.MdiParent=this;
						MyScriptPart.Location = new Point(280,0);
					
						//detailEdit
						MyDetailPart.setTitle(MyProject.getProcettitle());
						MyDetailPart.setPath(myConf.getSavepath());
						MyDetailPart.loadProject();
						MyDetailPart.MdiParent=this;
						//Mediaplayer
						mp.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
						// The player is given the current scene count, which is 0 for a new
						// project.
						mp.setScene(MyScriptPart.getScenemax());
						//Medialibrary
						MyMediaLibrary.Show();
						MyMediaLibrary.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
						MyMediaLibrary.MdiParent=this;
						MyMediaLibrary.Location = new Point(0,0);
						//timeline
						tl.setPath(myConf.getSavepath());
						tl.setProjectname(MyProject.getProcettitle());
						tl.setDropDown();
						tl.Show();
						tl.MdiParent=this;
						tl.Location = new Point(100,420);
						//update tools
						mp.MdiParent=this;
						// The check marks mirror what is now on screen: script, library and
						// timeline shown; detail editor and player not shown.
						detailToolStripMenuItem.Checked = false;
						scriptToolStripMenuItem.Checked = true;
						libraryToolStripMenuItem.Checked = true;
						mediaplayerToolStripMenuItem.Checked = false;
						timelineToolStripMenuItem.Checked = true;
					}//file => exists
					else{
						MessageBox.Show(getDialog("error1"));
						newToolStripMenuItem_Click(sender,e);
					}
				}
			}
		}
		/// <summary>
		/// User wants to load another project, checking dataloss etc..
		/// </summary>
		public void loadToolStripMenuItem_Click(object sender, System.EventArgs e) {
			// Same abort flag and data-loss question as in the new-project handler.
			int i = 0;
			if (MyProject.getVersionid()!=0){
				Screenplay_new.DataLoosing.AskClose sda = new Screenplay_new.DataLoosing.AskClose();
				sda.Location = new Point( (Screen.PrimaryScreen.Bounds.Width/2), Screen.PrimaryScreen.Bounds.Height/2);
				if (sda.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					//continue dataloosing, delete old data
					MyScriptPart.Clear();
					tl.Clear();
					MyMediaLibrary.Clear();
					i=0;
				}
				else{
					//abort the process
					i=1;
				}
			}
			if (i==0){
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.InitialDirectory = myConf.getSavepath();
				dlg.Filter = "xml files (*.xml)|*.xml";
				if (dlg.ShowDialog()==System.Windows.Forms.DialogResult.OK){
					Screenplay_new.StatusWindow.StatusWindow sw = null;
					try{
						// The file must pass checkProject with result 1, and any path containing
						// language.xml is refused even if it passes; otherwise error2 is shown.
						if ((MyProject.checkProject(dlg.FileName)==1)&& !(dlg.FileName.Contains("language.xml"))){
							int w = Screen.PrimaryScreen.Bounds.Width/2,h=Screen.PrimaryScreen.Bounds.Height/2;
							sw = new Screenplay_new.StatusWindow.StatusWindow();
							sw.Location = new Point( w ,h );
							sw.MdiParent =this;
							sw.SetMessage("Loading...");
							// The status window gets one second on screen before the XML is
							// parsed.
							sw.Show();Application.DoEvents();System.Threading.Thread.Sleep(1000);
							//read the xml-projectdata and write it to project.cs
							System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
							// With no resolver, external resources referenced by the file, such as
							// a DTD, are not fetched while loading.
							doc.XmlResolver = null;
							doc.Load(dlg.FileName);
							System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
							string xpath = "/project";
							System.Xml.XmlNode node = doc.SelectSingleNode(xpath,nsmgr);
							// All metadata comes from attributes of the root project element; a
							// missing attribute yields null, its Value access throws, and the
							// catch below reports it.
							System.Xml.XmlAttribute node2 = node.Attributes["scenemaximum"];
							System.Xml.XmlAttribute node3 = node.Attributes["name"];
							System.Xml.XmlAttribute node4 = node.Attributes["currentversion"];
							System.Xml.XmlAttribute node5 = node.Attributes["author"];
							System.Xml.XmlAttribute node6 = node.Attributes["description"];
							System.Xml.XmlAttribute node7 = node.Attributes["owner"];
							System.Xml.XmlAttribute node8 = node.Attributes["version"];
							System.Xml.XmlAttribute node9 = node.Attributes["id"];
							MyProject.setAuthor(node5.Value);
							MyProject.setDescription(node6.Value);
							MyProject.setOwner(node7.Value);
							// Convert.ToInt16 throws for non-numeric text or values outside
							// -32768..32767, which also ends up in the catch below.
							MyProject.setPid(Convert.ToInt16(node9.Value));
							MyProject.setProjecttitle(node3.Value);
							MyProject.setScenemax(Convert.ToInt16(node2.Value));
							MyProject.setVersionid(Convert.ToInt16(node4.Value));
							MyProject.setVersion(node8.Value);
							//read the xml-projectdata for timestamp, could be done with the same code as above...
							string xpath2 = "project/version[attribute::id='"+MyProject.getVersionid()+"']";
							System.Xml.XmlNode node10 = doc.SelectSingleNode(xpath2,nsmgr);
							System.Xml.XmlAttribute node11 = node10.Attributes["time"];
							MyProject.setTimestamp(node11.Value);
							//Scripteditor
							MyScriptPart.setName(MyProject.getProcettitle());
							MyScriptPart.setVersionart(MyProject.getVersion());
							MyScriptPart.setAuthor(MyProject.getAuthor());
							MyScriptPart.setDate(MyProject.getTimestamp());
							MyScriptPart.setName(MyProject.getProcettitle());
							MyScriptPart.setPath1(myConf.getSavepath());
							MyScriptPart.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\scenes\\");
							MyScriptPart.setVersion(MyProject.getVersionid());
							MyScriptPart.setScenemax(MyProject.getScenemax());
							// Scene files are only loaded when the project records at least one
							// scene.
							if (MyProject.getScenemax()!=0){
								MyScriptPart.LoadAll();							
							}
							MyScriptPart.Show();
							MyScriptPart.MdiParent=this;
							MyScriptPart.Location = new Point(280,0);
						
							//detailEdit
							MyDetailPart.setTitle(MyProject.getProcettitle());
							MyDetailPart.setPath(myConf.getSavepath());
							MyDetailPart.loadProject();
							MyDetailPart.MdiParent=this;
							//Medialibrary
							MyMediaLibrary.Show();
							MyMediaLibrary.MdiParent=this;
							MyMediaLibrary.Location = new Point(0,0);
							// The library path is set before loadXml so the library reads the file
							// of this project.
							MyMediaLibrary.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
							MyMediaLibrary.loadXml();
							//Mediaplayer
							mp.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
							mp.setScene(MyScriptPart.getScenemax());
							//timeline
							tl.setPath(myConf.getSavepath());
							tl.setProjectname(MyProject.getProcettitle());
							tl.Show();
							tl.MdiParent=this;
							tl.Location = new Point(100,430);
							// The timeline gets one empty scene per scene loaded into the script
							// part, e.g. 4 scenes give 4 addScene calls, and loadAll then fills
							// them.
							if (MyProject.getScenemax()!=0){
								for (int d=0;d<MyScriptPart.getScenemax();d++){
									tl.addScene();
								}
								tl.loadAll();}
							tl.setDropDown();
							// The title page is rewritten from the metadata just loaded, so the
							// print view matches the opened project.
							createDeckplatt();
							//update tools
							mp.MdiParent=this;
							detailToolStripMenuItem.Checked = false;
							scriptToolStripMenuItem.Checked = true;
							libraryToolStripMenuItem.Checked = true;
							mediaplayerToolStripMenuItem.Checked = false;
							timelineToolStripMenuItem.Checked = true;
							// The status window is disposed here on success, and by the catch
							// below on an exception.
							sw.Dispose();
					}
						else{
							// Reached when checkProject rejects the file or the path names
							// language.xml.
							MessageBox.Show(getDialog("error2"));
						}
					}
						catch(Exception ve){
							// sw is still null if the failure happened before the status window
							// was created; the child windows keep whatever state they reached
							// before the exception.
							if (sw != null){sw.Dispose();}
							MessageBox.Show("Error loading file"+ve.ToString());
						}
							
				}
			}
		}
		/// <summary>
		/// Saves all childforms with new version number
		/// </summary>
		public void saveToolStripMenuItem_Click(object sender, System.EventArgs e) {
			// Status window centred as in the audio handler, shown while saveAll runs on the UI
			// thread.
			int w = Screen.PrimaryScreen.Bounds.Width/2,h=Screen.PrimaryScreen.Bounds.Height/2;
			Screenplay_new.StatusWindow.StatusWindow sw = new Screenplay_new.StatusWindow.StatusWindow();
			sw.MdiParent =this;sw.Location = new Point( w ,h );sw.SetMessage("Saving...");
			sw.Show();Application.DoEvents();
			saveAll();
			sw.Dispose();
		}
		/// <summary>
		/// Saving all opened values
		/// </summary>
		private void saveAll() {
			//least question: is there at least one project...
			if (MyProject.getVersionid()!=0){
					//Let the thread sleep to let the Childforms have time to load
					Thread.Sleep(1000);
					// The script part gets the current version id before saving, and the project
					// takes its version back afterwards, so the project file records the
					// version the script part ended with.
					MyScriptPart.setVersion(MyProject.getVersionid());
					// Save order: script scenes first, then library XML, then timeline, and
					// finally the project file with the new version and timestamp.
					MyScriptPart.saveAll();
					MyMediaLibrary.writeXml();
					tl.saveAll();
					DateTime dat =DateTime.Now;
					String ts = dat.ToString();
					MyProject.setVersionid(MyScriptPart.getVersion());
					MyProject.setTimestamp(ts);
					// The scene count written comes from the script part, so scenes created or
					// deleted since loading are recorded.
					MyProject.saveProject(myConf.getSavepath(),MyProject.getProcettitle(),MyProject.getAuthor(),MyProject.getTimestamp(),MyProject.getOwner(),MyProject.getDescription(),MyProject.getVersion(),MyProject.getVersionid(),MyScriptPart.getScenemax(),MyProject.getPid());
					
			}
		}
		/// <summary>
		/// Formerly known printing function. Now supporting saveas
		/// </summary>
		public void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e) {
			//saveas
			Screenplay_new.SaveAs.saveas sv = new Screenplay_new.SaveAs.saveas();
			// Save-as only renames: author, version and other metadata are kept and written under
			// the new title.
			if (sv.ShowDialog()==System.Windows.Forms.DialogResult.OK){
				// Same existence test as for a new project, but a conflict shows a fixed text and
				// does not reopen the dialog.
				if (!File.Exists(myConf.getSavepath()+"\\"+sv.getProjectname()+".xml")){
					MyProject.setProjecttitle(sv.getProjectname());
					MyProject.createProject(myConf.getSavepath(),MyProject.getProcettitle(),MyProject.getAuthor(),MyProject.getTimestamp(),MyProject.getOwner(),MyProject.getDescription(),MyProject.getVersion(),MyProject.getVersionid(),MyProject.getScenemax(),MyProject.getPid());
					MyScriptPart.setName(MyProject.getProcettitle());
					MyScriptPart.setPath1(myConf.getSavepath());
					// Every child form is re-pointed at <savepath>\<newtitle> before saveAll, so
					// their files are written into the new folder.
					MyScriptPart.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\scenes\\");
					MyDetailPart.setTitle(MyProject.getProcettitle());
					MyDetailPart.setPath(myConf.getSavepath());
					tl.setPath(myConf.getSavepath());
					tl.setProjectname(MyProject.getProcettitle());
					tl.setDropDown();
					MyMediaLibrary.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
					mp.setPath(myConf.getSavepath()+"\\"+MyProject.getProcettitle());
					mp.setScene(MyScriptPart.getScenemax());
					// Saving after the path change writes all content into the new project folder,
					// and the title page is written there as for a new project.
					saveAll();
					createDeckplatt();
					// The detail editor reloads from the new title after the project file has been
					// saved there.
					MyDetailPart.loadProject();
				}
				else{MessageBox.Show("File already exists!");}
			}
		}
		/// <summary>
		/// *new*: Showing and hiding the detail windows
		/// </summary>
		public void detailToolStripMenuItem_Click(object sender, System.EventArgs e) {
			// All window toggles below do nothing before a project exists (pid 0); each flips
			// visibility and sets the check mark to match.
			if (MyProject.getPid()!=0){
				if (!MyDetailPart.Visible){
					MyDetailPart.Show();
					detailToolStripMenuItem.Checked = true;
				}
				else{
					MyDetailPart.Hide();
					detailToolStripMenuItem.Checked = false;
				}
			}
		}
		/// <summary>
		/// *new*: Show or hide the script edit Window
		/// </summary>
		public void scriptToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				if (!MyScriptPart.Visible){
					scriptToolStripMenuItem.Checked = true;
					MyScriptPart.Show();	
				}
				else{
					MyScriptPart.Hide();
					scriptToolStripMenuItem.Checked = false;	
				}
			}
		}
		/// <summary>
		/// *new*: Show or hide the Timeline Window, Taskbar Ctrl
		/// </summary>
		private void timelineToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				if (!tl.Visible){
					tl.Show();
					timelineToolStripMenuItem.Checked = true;
				}
				else{
					tl.Hide();
					timelineToolStripMenuItem.Checked = false;
				}
			}
		}
		/// <summary>
		/// *new*: Show or hide the Mediaplayer Window, if a scene is selected, showing its timeline in prt
		/// </summary>
		private void mediaplayerToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				if (!mp.Visible){
					// The timeline file for the current scene is created before the player loads
					// it from <savepath>\<title>\xml\timeline\tlscene<n>.xml.
					tl.createTimeline(MyScriptPart.getCurrentScene());//workaround for correct timelinenames
					mp.Show();mp.setTimeline();
					mp.loadTimeline(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\timeline\\tlscene"+MyScriptPart.getCurrentScene()+".xml");
					mediaplayerToolStripMenuItem.Checked = true;
				}
				else{
					// Turning the player off disposes it instead of hiding it, unlike the other
					// toggles.
					mp.Dispose();
					mediaplayerToolStripMenuItem.Checked = false;
				}
			}
		}
		/// <summary>
		/// Shows or hides the library
		/// </summary>
		private void libraryToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				if (!MyMediaLibrary.Visible){
					MyMediaLibrary.Show();
					libraryToolStripMenuItem.Checked = true;
				}
				else{
					MyMediaLibrary.Hide();
					libraryToolStripMenuItem.Checked = false;
				}
			}
		}
		#endregion
		/// <summary>
		/// creates the Deckplatt
		/// </summary>
		private void createDeckplatt(){
			// Builds the title page as plain text in a temporary RichTextBox: each loop with <= n
			// adds n+1 newlines, giving 21 blank lines, the title, 6, "by", 4, the author, 23, the
			// version line and 17 trailing newlines.
			System.Windows.Forms.RichTextBox rtb = new RichTextBox();
			rtb.SelectionAlignment = HorizontalAlignment.Center;
			for(int i=0;i<=20;i++){rtb.Text=rtb.Text+"\n";}
			rtb.Text=rtb.Text+MyProject.getProcettitle();
			for(int i=0;i<=5;i++){rtb.Text=rtb.Text+"\n";}
			rtb.Text=rtb.Text+"by";
			for(int i=0;i<=3;i++){rtb.Text=rtb.Text+"\n";}
			rtb.Text=rtb.Text+MyProject.getAuthor();
			for(int i=0;i<=22;i++){rtb.Text=rtb.Text+"\n";}
			rtb.Text=rtb.Text+"VERSION: "+MyProject.getVersion();
			for(int i=0;i<=16;i++){rtb.Text=rtb.Text+"\n";}
			// Written as first.rtf in the project's xml folder, replacing any earlier copy;
			// printing passes this same path to the print window.
			rtb.SaveFile(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\first.rtf");
			rtb.Dispose();
		}
		/// <summary>
		/// Opening the firstview
		/// </summary>
		private void toolStripDropDownButton2_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				MyDetailPart.Show();
				// Shows the detail editor and calls its showRR view; does nothing before a project
				// exists.
				MyDetailPart.showRR();
			}
		}
		/// <summary>
		/// Creating a new scene
		/// </summary>
		private void createSceneToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				// After a scene is created or deleted the player's scene count is refreshed from
				// the script part.
				MyScriptPart.createScene();
				mp.setScene(MyScriptPart.getScenemax());
			}
		}
		/// <summary>
		/// Delete current scene
		/// </summary>
		private void deleteSceneToolStripMenuItem_Click(object sender, System.EventArgs e) {
			if (MyProject.getPid()!=0){
				MyScriptPart.DeleteScene();
				mp.setScene(MyScriptPart.getScenemax());
			}
		}
		/// <summary>
		/// Import new scene, same as printing scene, but no asking
		/// </summary>
		private void importToolStripMenuItem_Click(object sender, System.EventArgs e) {
			// Import takes the same path as printing, including the full save.
			printing();
		}
		/// <summary>
		/// Workaround for printing function, called from script and mainmenu
		/// </summary>
		private void printing() {
			// Saves everything first so the print window reads current files, then passes it
			// first.rtf, the project folder, scene count, version id, title, author and version.
			if (MyProject.getPid()!=0){
				int w = Screen.PrimaryScreen.Bounds.Width/2,h=Screen.PrimaryScreen.Bounds.Height/2;
				Screenplay_new.StatusWindow.StatusWindow sw = new Screenplay_new.StatusWindow.StatusWindow();
				sw.MdiParent =this;sw.Location = new Point( w ,h );sw.SetMessage("Creating Print...");
				sw.Show();Application.DoEvents();
				saveAll();
				sw.Dispose();
				//set the info in the debugberichtfenster
				Druckfenster.Druck dr = new Druckfenster.Druck();
				dr.MdiParent =this;
				dr.Show();
				// setInhalt is called after Show, once the print window is already an MDI child.
				dr.setInhalt(myConf.getSavepath()+"\\"+MyProject.getProcettitle()+"\\xml\\first.rtf",myConf.getSavepath()+"\\"+MyProject.getProcettitle(),MyScriptPart.getScenemax(),MyProject.getVersionid(),MyProject.getProcettitle(),MyProject.getAuthor(),MyProject.getVersion());
			}
		}
		/// <summary>
		/// Starting the htmlhelp
		/// </summary>
		private void helpToolStripMenuItem_Click(object sender, System.EventArgs e) {
			Screenplay_new.Help.HelpFile hlp = new Screenplay_new.Help.HelpFile();
			// The help window is given the configured save path, not the program folder.
			hlp.setPath(myConf.getSavepath());
			hlp.MdiParent=this;
			hlp.Show();
			System.Windows.Forms.Application.DoEvents();
		}
		/// <summary>
		/// Info Window about the developers and all that marketing stuff
		/// </summary>
		private void aboutToolStripMenuItem_Click(object sender, System.EventArgs e) {
			Screenplay_new.about.AboutWindow abw = new Screenplay_new.about.AboutWindow();
			abw.MdiParent = this;abw.Show();
		}
		#region Language settings
		/// <summary>
		/// sets main mene
		/// </summary>
		/// <param name="language">The language.</param>
		private void CreateMenu(string language){}
		/// <summary>
		/// Sets language for the main menu
		/// </summary>
		/// <param name="language">2-digit Code for language</param>
		public void setLanguage(string language){
			// read the choosen language for main menu out of Language.xml file
			if (
				File.Exists("language.xml"))
			{
				// Each menu text is read from
				// language/<code>/interface/button[attribute::id='...']; plain ids ("1" to "5")
				// name the toolbar buttons and underscored ids such as "1_3" name items in that
				// button's drop-down, e.g. code xx and id 1_3 give
				// language/xx/interface/button[attribute::id='1_3'].
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load("language.xml");
				System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
				// The language code is inserted into the XPath as given; if an entry is missing,
				// SelectSingleNode returns null and the next Attributes access throws, with
				// nothing in this method catching it.
				string xpath = "language/"+language+"/interface/button[attribute::id='1']";    
				System.Xml.XmlNode node = doc.SelectSingleNode(xpath,nsmgr);
				System.Xml.XmlAttribute node2 = node.Attributes["name"];
				this.toolStripDropDownButton1.Text = node2.Value;
				string xpath2 = "language/"+language+"/interface/button[attribute::id='1_1']";
				System.Xml.XmlNode node3 = doc.SelectSingleNode(xpath2,nsmgr);
				System.Xml.XmlAttribute node4 = node3.Attributes["name"];
				this.newToolStripMenuItem.Text = node4.Value;
				string xpath3 = "language/"+language+"/interface/button[attribute::id='1_2']";
				System.Xml.XmlNode node5 = doc.SelectSingleNode(xpath3,nsmgr);
				System.Xml.XmlAttribute node6 = node5.Attributes["name"];
				this.loadToolStripMenuItem.Text = node6.Value;
				string xpath4 = "language/"+language+"/interface/button[attribute::id='1_3']";
				System.Xml.XmlNode node7 = doc.SelectSingleNode(xpath4,nsmgr);
				System.Xml.XmlAttribute node8 = node7.Attributes["name"];
				this.saveToolStripMenuItem.Text = node8.Value;
				string xpath5 = "language/"+language+"/interface/button[attribute::id='1_4']";
				System.Xml.XmlNode node9 = doc.SelectSingleNode(xpath5,nsmgr);
				System.Xml.XmlAttribute node10 = node9.Attributes["name"];
				this.saveAsToolStripMenuItem.Text = node10.Value;
				string xpath6 = "language/"+language+"/interface/button[attribute::id='1_5']";
				System.Xml.XmlNode node11 = doc.SelectSingleNode(xpath6,nsmgr);
				System.Xml.XmlAttribute node12 = node11.Attributes["name"];
				this.importToolStripMenuItem.Text = node12.Value;
				string xpath7 = "language/"+language+"/interface/button[attribute::id='2']";
				System.Xml.XmlNode node13 = doc.SelectSingleNode(xpath7,nsmgr);
				System.Xml.XmlAttribute node14 = node13.Attributes["name"];
				this.toolStripButton1.Text = node14.Value;
				string xpath8 = "language/"+language+"/interface/button[attribute::id='2_1']";
				System.Xml.XmlNode node15 = doc.SelectSingleNode(xpath8,nsmgr);
				System.Xml.XmlAttribute node16 = node15.Attributes["name"];
				this.createSceneToolStripMenuItem.Text = node16.Value;
				string xpath9 = "language/"+language+"/interface/button[attribute::id='2_2']";
				System.Xml.XmlNode node17 = doc.SelectSingleNode(xpath9,nsmgr);
				System.Xml.XmlAttribute node18 = node17.Attributes["name"];
				this.deleteSceneToolStripMenuItem.Text = node18.Value;
				string xpath10 = "language/"+language+"/interface/button[attribute::id='3']";				
				System.Xml.XmlNode node19 = doc.SelectSingleNode(xpath10,nsmgr);
				System.Xml.XmlAttribute node20 = node19.Attributes["name"];
				this.toolStripButton2.Text = node20.Value;
				string xpath11 = "language/"+language+"/interface/button[attribute::id='3_1']";
				System.Xml.XmlNode node21 = doc.SelectSingleNode(xpath11,nsmgr);
				System.Xml.XmlAttribute node22 = node21.Attributes["name"];
				this.scriptToolStripMenuItem.Text = node22.Value;
				string xpath12 = "language/"+language+"/interface/button[attribute::id='3_2']";
				System.Xml.XmlNode node23 = doc.SelectSingleNode(xpath12,nsmgr);
				System.Xml.XmlAttribute node24 = node23.Attributes["name"];
				this.timelineToolStripMenuItem.Text = node24.Value;
				string xpath13 = "language/"+language+"/interface/button[attribute::id='3_3']";
				System.Xml.XmlNode node25 = doc.SelectSingleNode(xpath13,nsmgr);
				System.Xml.XmlAttribute node26 = node25.Attributes["name"];
				this.mediaplayerToolStripMenuItem.Text = node26.Value;
				string xpath14 = "language/"+language+"/interface/button[attribute::id='3_4']";
				System.Xml.XmlNode node27 = doc.SelectSingleNode(xpath14,nsmgr);
				System.Xml.XmlAttribute node28 = node27.Attributes["name"];
				this.libraryToolStripMenuItem.Text = node28.Value;
				string xpath15 = "language/"+language+"/interface/button[attribute::id='3_5']";
				System.Xml.XmlNode node29 = doc.SelectSingleNode(xpath15,nsmgr);
				System.Xml.XmlAttribute node30 = node29.Attributes["name"];
				this.detailToolStripMenuItem.Text = node30.Value;
				string xpath16 = "language/"+language+"/interface/button[attribute::id='4']";
				System.Xml.XmlNode node31 = doc.SelectSingleNode(xpath16,nsmgr);
				System.Xml.XmlAttribute node32 = node31.Attributes["name"];
				this.toolStripButton3.Text = node32.Value;
				string xpath17 = "language/"+language+"/interface/button[attribute::id='4_1']";
				System.Xml.XmlNode node33 = doc.SelectSingleNode(xpath17,nsmgr);
				System.Xml.XmlAttribute node34 = node33.Attributes["name"];
				this.helpToolStripMenuItem.Text = node34.Value;
				string xpath18 = "language/"+language+"/interface/button[attribute::id='4_2']";
				System.Xml.XmlNode node35 = doc.SelectSingleNode(xpath18,nsmgr);
				System.Xml.XmlAttribute node36 = node35.Attributes["name"];
				this.aboutToolStripMenuItem.Text = node36.Value;
				string xpath19 = "language/"+language+"/interface/button[attribute::id='5']";
				System.Xml.XmlNode node37 = doc.SelectSingleNode(xpath19,nsmgr);
				System.Xml.XmlAttribute node38 = node37.Attributes["name"];
				this.toolStripDropDownButton2.Text = node38.Value;
				
			}
			else
			{
				// Without language.xml the user is told and an application exit is requested.
				MessageBox.Show("Error: Missing language.xml");
				Application.Exit();
			}
		}
		/// <summary>
		/// Sets language for Dialog templates
		/// </summary>
		/// <param name="language">2-digit code for language</param>
		public void setDialog(string language){
			if (
				File.Exists("language.xml"))
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
				doc.Load("language.xml");
				System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
				// Only dialog entries 1 and 2 are read; they become the texts returned for error1
				// and error2.
				string xpath = "language/"+language+"/interface/dialog[attribute::id='1']";    
				System.Xml.XmlNode node = doc.SelectSingleNode(xpath,nsmgr);
				System.Xml.XmlAttribute node2 = node.Attributes["name"];
				this.dialog1 = node2.Value;
				string xpath2 = "language/"+language+"/interface/dialog[attribute::id='2']";
				System.Xml.XmlNode node3 = doc.SelectSingleNode(xpath2,nsmgr);
				System.Xml.XmlAttribute node4 = node3.Attributes["name"];
				this.dialog2 = node4.Value;
			}
			else
			{
				// Unlike setLanguage, the missing-file branch here requests exit without a
				// message.
				Application.Exit();
			}
		}
		/// <summary>
		/// Returns the dialog string
		/// </summary>
		/// <param name="dia">id of string</param>
		/// <returns>dialog string</returns>
		public string getDialog(string dia){
			// Any key other than error1 or error2 returns the literal "nil".
			switch(dia){
				case "error1":return dialog1;
				case "error2":return dialog2;
				default:return "nil";
			}
		}
		#endregion
		#region automatic generated code for form frame & close
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ){
			// The finalizer (disposing false) cannot show a dialog, so it does not ask.
			if (!disposing){base.Dispose(disposing);return;}
			// Dispose(true) first asks the data-loss question; only OK releases the components and
			// the base form, otherwise both are left undisposed.
			DataLoosing.AskClose dl = new Screenplay_new.DataLoosing.AskClose();
			int w = Screen.PrimaryScreen.Bounds.Width/2,h=Screen.PrimaryScreen.Bounds.Height/2;
			dl.Location = new Point( w ,h );
			if (dl.ShowDialog()==System.Windows.Forms.DialogResult.OK){
				if( disposing ){
					if(components != null){
						components.Dispose();
					}
				}
				base.Dispose( disposing );
		}
	}
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainframe));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripDropDownButton();
			this.createSceneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteSceneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.scriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timelineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mediaplayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.libraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.detailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton3 = new System.Windows.Forms.ToolStripDropDownButton();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.toolStrip1.CanOverflow = false;
			this.toolStrip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																								this.toolStripDropDownButton1,
																																								this.toolStripButton1,
																																								this.toolStripButton2,
																																								this.toolStripButton3,
																																								this.toolStripLabel1,
																																								this.toolStripDropDownButton2});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(1016, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripDropDownButton1
			// 
			this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																																			this.newToolStripMenuItem,
																																																			this.loadToolStripMenuItem,
																																																			this.saveToolStripMenuItem,
																																																			this.saveAsToolStripMenuItem,
																																																			this.importToolStripMenuItem});
			this.toolStripDropDownButton1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
			this.toolStripDropDownButton1.Size = new System.Drawing.Size(13, 22);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.newToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// loadToolStripMenuItem
			// 
			this.loadToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.loadToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
			this.loadToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.saveToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.saveAsToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.importToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			this.importToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																															this.createSceneToolStripMenuItem,
																																															this.deleteSceneToolStripMenuItem});
			this.toolStripButton1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(13, 22);
			this.toolStripButton1.Visible = false;
			// 
			// createSceneToolStripMenuItem
			// 
			this.createSceneToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.createSceneToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.createSceneToolStripMenuItem.Name = "createSceneToolStripMenuItem";
			this.createSceneToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.createSceneToolStripMenuItem.Click += new System.EventHandler(this.createSceneToolStripMenuItem_Click);
			// 
			// deleteSceneToolStripMenuItem
			// 
			this.deleteSceneToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.deleteSceneToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.deleteSceneToolStripMenuItem.Name = "deleteSceneToolStripMenuItem";
			this.deleteSceneToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.deleteSceneToolStripMenuItem.Click += new System.EventHandler(this.deleteSceneToolStripMenuItem_Click);
			// 
			// toolStripButton2
			// 
			this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																															this.scriptToolStripMenuItem,
																																															this.timelineToolStripMenuItem,
																																															this.mediaplayerToolStripMenuItem,
																																															this.libraryToolStripMenuItem,
																																															this.detailToolStripMenuItem});
			this.toolStripButton2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new System.Drawing.Size(13, 22);
			// 
			// scriptToolStripMenuItem
			// 
			this.scriptToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.scriptToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.scriptToolStripMenuItem.Name = "scriptToolStripMenuItem";
			this.scriptToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.scriptToolStripMenuItem.Click += new System.EventHandler(this.scriptToolStripMenuItem_Click);
			// 
			// timelineToolStripMenuItem
			// 
			this.timelineToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.timelineToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.timelineToolStripMenuItem.Name = "timelineToolStripMenuItem";
			this.timelineToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.timelineToolStripMenuItem.Click += new System.EventHandler(this.timelineToolStripMenuItem_Click);
			// 
			// mediaplayerToolStripMenuItem
			// 
			this.mediaplayerToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.mediaplayerToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.mediaplayerToolStripMenuItem.Name = "mediaplayerToolStripMenuItem";
			this.mediaplayerToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.mediaplayerToolStripMenuItem.Click += new System.EventHandler(this.mediaplayerToolStripMenuItem_Click);
			// 
			// libraryToolStripMenuItem
			// 
			this.libraryToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.libraryToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.libraryToolStripMenuItem.Name = "libraryToolStripMenuItem";
			this.libraryToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.libraryToolStripMenuItem.Click += new System.EventHandler(this.libraryToolStripMenuItem_Click);
			// 
			// detailToolStripMenuItem
			// 
			this.detailToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.detailToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.detailToolStripMenuItem.Name = "detailToolStripMenuItem";
			this.detailToolStripMenuItem.Size = new System.Drawing.Size(68, 22);
			this.detailToolStripMenuItem.Click += new System.EventHandler(this.detailToolStripMenuItem_Click);
			// 
			// toolStripButton3
			// 
			this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
																																															this.helpToolStripMenuItem,
																																															this.aboutToolStripMenuItem});
			this.toolStripButton3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton3.Name = "toolStripButton3";
			this.toolStripButton3.Size = new System.Drawing.Size(13, 22);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(133)), ((System.Byte)(138)), ((System.Byte)(142)));
			this.aboutToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.AutoSize = false;
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(705, 22);
			// 
			// toolStripDropDownButton2
			// 
			this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripDropDownButton2.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(188)), ((System.Byte)(194)), ((System.Byte)(206)));
			this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
			this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
			this.toolStripDropDownButton2.Size = new System.Drawing.Size(13, 22);
			this.toolStripDropDownButton2.Click += new System.EventHandler(this.toolStripDropDownButton2_Click);
			// 
			// mainframe
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1016, 741);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.IsMdiContainer = true;
			this.Name = "mainframe";
			this.ShowIcon = false;
			this.Text = "BELRELIO SCREENPLAY - DEBUT EDITION";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}
