/*
 * Plays one scene's timeline, or every scene joined into one, through a DirectShowLibrary Player
 * drawn into the black video panel. Each start first tears down the previous Player via
 * setTimeline, then builds a new one and reapplies the current volume and mute settings. A 200 ms
 * timer refreshes the position label until the player reports it has stopped. The buttons only
 * forward to the player and do nothing while none exists. Closing by the user hides the window and
 * raises ScriptHidden instead of destroying it.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DirectShowLibrary;
namespace Screenplay_new.MediaPlayer{
	/// <summary>
	/// The player window: plays one scene's timeline file, or all scenes in a row, through DirectShowLibrary's Player.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form{
		public delegate void ScriptHiding();
		public event ScriptHiding ScriptHidden;
		private string path = "";
		/// <summary>
		/// Scene count for playAll; set with setScene before playing all.
		/// </summary>
		private int scenes;
		/// <summary>
		/// Null whenever nothing is loaded; every handler checks for null before using it.
		/// </summary>
		private Player player;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel video;
		private System.Windows.Forms.FlowLayoutPanel panel1;
		private System.Windows.Forms.Button playButton;
		private System.Windows.Forms.Button pauseButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Button backButton;
		private System.Windows.Forms.Button forwardButton;
		private System.Windows.Forms.TrackBar volumeBar;
		private System.Windows.Forms.CheckBox muteBox;
		private System.Windows.Forms.Label positionLabel;
		private System.Windows.Forms.Timer timer1;
		public Form2(){
			InitializeComponent();
		}
		/// <summary>
		/// The project folder, savepath\title.
		/// </summary>
		public void setPath(string path){this.path = path;}
		public void setScene(int scenes){this.scenes = scenes;}
		/// <summary>
		/// Prepares for a new timeline: the player held so far is stopped and cleared.
		/// </summary>
		public void setTimeline(){
			// The timer is stopped before the player is cleared, so no tick reads a player that is
			// being torn down.
			timer1.Stop();
			if (player != null){
				player.stop();
				player.clearAll();
				player = null;
			}
			// With player now null this shows "Stopped".
			showPosition();
		}
		public void loadTimeline(string file){
			if (File.Exists(file)){start(new TimeLine(file), new ArrayList());}
		}
		/// <summary>
		/// Plays scenes 1 to the scene count in a row; back and forward jump between them.
		/// </summary>
		public void playAll(){
			// With no scenes nothing is built, and any player that is already running is left as
			// it is.
			if (scenes<1){return;}
			TimeLine[] all = new TimeLine[scenes];
			for (int n=1;n<=scenes;n++){
				string file = path+"\\xml\\timeline\\tlscene"+n+".xml";
				// A missing scene file becomes an empty TimeLine, so array slot n-1 still belongs
				// to scene n. For example, with 3 scenes and only tlscene2.xml present, slots 0
				// and 2 are empty.
				all[n-1] = File.Exists(file) ? new TimeLine(file) : new TimeLine();
			}
			ArrayList durations;
			// The durations list filled here is handed to the player as aSceneryObject.
			TimeLine joined = TimeLine.concatenateTimeLines(all, out durations);
			start(joined, durations);
		}
		private void start(TimeLine tl, ArrayList durations){
			// Clears any earlier player first, so only one Player ever draws into the panel.
			setTimeline();
			player = new Player(video.Handle, video.ClientRectangle, this.Handle, tl);
			player.aSceneryObject = durations;
			player.play();
			// The volume and mute handlers ignore changes while no player exists, so the current
			// control values are applied here.
			player.setVolume(volumeBar.Value);
			player.setMute(muteBox.Checked);
			timer1.Start();
			showPosition();
		}
		private void showPosition(){
			if (player == null){positionLabel.Text = "Stopped";return;}
			// A negative frame from the player is shown as 0.
			positionLabel.Text = player.PLAYSTATE+"  "+player.getCurrentPosition().ToString("0.00")+" s  frame "+Math.Max(0, player.getActualFrame());
		}
		/// <summary>
		/// Closes the player; the window stays usable and is shown again later.
		/// </summary>
		public new void Dispose(){
			// This hides Form.Dispose; a call made through a Form or IDisposable reference reaches
			// the base Dispose instead.
			setTimeline();
			Hide();
			if (ScriptHidden != null){ScriptHidden();}
		}
		protected override void OnFormClosing(FormClosingEventArgs e){
			if (e.CloseReason == CloseReason.UserClosing){
				// Cancelling the close keeps the form alive so the main frame can show it again.
				e.Cancel = true;
				Dispose();
			}
			base.OnFormClosing(e);
		}
		#region Controls
		/// <summary>
		/// Keeps the position current and shows the stopped state at the end.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e){
			// The label is updated once more after the timer stops, so it shows the final state.
			if (player != null && player.proveToBeStopped()){timer1.Stop();}
			showPosition();
		}
		private void playButton_Click(object sender, System.EventArgs e){
			if (player == null){return;}
			player.play();
			timer1.Start();
			showPosition();
		}
		private void pauseButton_Click(object sender, System.EventArgs e){
			if (player != null){player.pause();showPosition();}
		}
		private void stopButton_Click(object sender, System.EventArgs e){
			if (player != null){player.stop();showPosition();}
		}
		private void backButton_Click(object sender, System.EventArgs e){
			if (player != null){player.backward();showPosition();}
		}
		private void forwardButton_Click(object sender, System.EventArgs e){
			if (player != null){player.forward();showPosition();}
		}
		private void volumeBar_ValueChanged(object sender, System.EventArgs e){
			// The track bar runs from -10000 to 0, and its value is passed on unchanged.
			if (player != null){player.setVolume(volumeBar.Value);}
		}
		private void muteBox_CheckedChanged(object sender, System.EventArgs e){
			if (player != null){player.setMute(muteBox.Checked);}
		}
		private void video_Resize(object sender, System.EventArgs e){
			// Keeps the video filling the panel whenever the panel is resized.
			if (player != null){player.setRectangle(video.ClientRectangle);}
		}
		#endregion
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			this.video = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.playButton = new System.Windows.Forms.Button();
			this.pauseButton = new System.Windows.Forms.Button();
			this.stopButton = new System.Windows.Forms.Button();
			this.backButton = new System.Windows.Forms.Button();
			this.forwardButton = new System.Windows.Forms.Button();
			this.volumeBar = new System.Windows.Forms.TrackBar();
			this.muteBox = new System.Windows.Forms.CheckBox();
			this.positionLabel = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			// 
			// video
			// 
			this.video.BackColor = System.Drawing.Color.Black;
			this.video.Dock = System.Windows.Forms.DockStyle.Fill;
			this.video.Resize += new System.EventHandler(this.video_Resize);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Height = 80;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[]{this.playButton, this.pauseButton, this.stopButton, this.backButton, this.forwardButton, this.volumeBar, this.muteBox, this.positionLabel});
			this.playButton.Text = "Play";
			this.playButton.Width = 50;
			this.playButton.Click += new System.EventHandler(this.playButton_Click);
			this.pauseButton.Text = "Pause";
			this.pauseButton.Width = 50;
			this.pauseButton.Click += new System.EventHandler(this.pauseButton_Click);
			this.stopButton.Text = "Stop";
			this.stopButton.Width = 50;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			this.backButton.Text = "<<";
			this.backButton.Width = 35;
			this.backButton.Click += new System.EventHandler(this.backButton_Click);
			this.forwardButton.Text = ">>";
			this.forwardButton.Width = 35;
			this.forwardButton.Click += new System.EventHandler(this.forwardButton_Click);
			this.volumeBar.Minimum = -10000;
			this.volumeBar.Maximum = 0;
			this.volumeBar.TickFrequency = 1000;
			this.volumeBar.Width = 110;
			this.volumeBar.ValueChanged += new System.EventHandler(this.volumeBar_ValueChanged);
			this.muteBox.Text = "Mute";
			this.muteBox.Width = 55;
			this.muteBox.CheckedChanged += new System.EventHandler(this.muteBox_CheckedChanged);
			this.positionLabel.AutoSize = true;
			this.positionLabel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Form2
			// 
			this.ClientSize = new System.Drawing.Size(480, 360);
			this.Controls.Add(this.video);
			this.Controls.Add(this.panel1);
			this.Text = "Media player";
		}
	}
}
