/*
 * Runs the main window's project commands against files in a working folder that Ui.Folder
 * prepares. The commands covered are creating, loading, saving, saving under another name, and
 * showing and hiding the child windows. Dialog answers are set ahead of time with Ui.When, keyed
 * by the dialog's name. Messages that are shown collect in Ui.Messages, where the tests compare
 * them. Results are checked both on screen and in the XML files written under the project folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Screenplay_new;
using Xunit;

public class ProjectTests
{
	[Fact]
	public void StartShowsTheMenuTextsOrEndsWithoutStartupFiles()
	{
		Ui.Folder();
		ToolStrip strip = new mainframe().Controls.OfType<ToolStrip>().First();
		// The double space comes from a tool strip item whose text is empty.
		Assert.Equal("File Scene View Help  Title page", string.Join(" ", strip.Items.Cast<ToolStripItem>().Select(i => i.Text)));
		Assert.Equal("New Load Save Save as Print", string.Join(" ", ((ToolStripDropDownButton)strip.Items[0]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text)));

		// In a domain of its own, as Application.Exit closes every window of its domain.
		AppDomain domain = AppDomain.CreateDomain("start", null, AppDomain.CurrentDomain.SetupInformation);
		// Statics are not shared between domains, so the results travel back through SetData and
		// GetData.
		domain.DoCallBack(StartWithoutStartupFiles);
		Assert.Equal("Missing Startup-Files", domain.GetData("message"));
		// Application.Run returns only when the window has closed, so this also bounds how long
		// the start took.
		Assert.True((double)domain.GetData("seconds") < 10);
	}

	static void StartWithoutStartupFiles()
	{
		// The folder is prepared without the startup files, so the window reports them missing.
		Ui.Folder(false);
		DateTime begin = DateTime.Now;
		mainframe bare = new mainframe();
		// The answer to the close question is set before Application.Run blocks.
		Ui.When("AskClose", DialogResult.OK);
		Application.Run(bare);
		AppDomain.CurrentDomain.SetData("message", Ui.Messages[0]);
		AppDomain.CurrentDomain.SetData("seconds", (DateTime.Now - begin).TotalSeconds);
	}

	[Fact]
	public void NewMakesTheProjectAndATakenNameAsksAgain()
	{
		mainframe mf = Ui.Project("Film", 0);
		Assert.True(File.Exists("Film.xml") && File.Exists("Film/xml/first.rtf"));
		Assert.True(Directory.Exists("Film/xml/scenes") && Directory.Exists("Film/xml/timeline") && Directory.Exists("Film/audio/voice") && Directory.Exists("Film/media"));
		Assert.True(mf.MyScriptPart.Visible && mf.tl.Visible && mf.MyMediaLibrary.Visible && !mf.MyDetailPart.Visible);
		// The menu checks follow the windows shown, so media player and detail start unchecked.
		Assert.Equal("True True False True False", string.Join(" ", new[] { "script", "timeline", "mediaplayer", "library", "detail" }.Select(n => Ui.Field<ToolStripMenuItem>(mf, n + "ToolStripMenuItem").Checked)));

		Ui.When("AskClose", DialogResult.OK);
		// The new-project dialog first gets Film, a name already taken, which brings error1. The
		// name then given by Ui.NewProject, Second, is used.
		Ui.When("newProject", f => { Ui.Field<TextBox>(f, "nameBox").Text = "Film"; f.DialogResult = DialogResult.OK; });
		Ui.When("AskClose", DialogResult.OK);
		Ui.NewProject(mf, "Second");
		Assert.Equal(new[] { mf.getDialog("error1") }, Ui.Messages.ToArray());
		Assert.Equal("Second", mf.MyProject.getProcettitle());
		Assert.True(File.Exists("Second.xml"));
	}

	[Fact]
	public void LoadOpensAProjectFileAndRefusesOthers()
	{
		mainframe mf = Ui.Project("Film", 2);
		mf.saveToolStripMenuItem_Click(null, EventArgs.Empty);

		mainframe other = new mainframe();
		other.Show();
		Ui.Open("config.xml");
		other.loadToolStripMenuItem_Click(null, EventArgs.Empty);
		// config.xml is not a project file, so loading it brings only error2.
		Assert.Equal(new[] { other.getDialog("error2") }, Ui.Messages.ToArray());
		Ui.Open("Film.xml");
		other.loadToolStripMenuItem_Click(null, EventArgs.Empty);
		// Version id 2 is the new project's version 1 plus the one save; both scenes are read
		// back.
		Assert.Equal("Film Ann Author Draft 2 2", string.Join(" ", other.MyProject.getProcettitle(), other.MyProject.getAuthor(), other.MyProject.getVersion(), other.MyProject.getVersionid(), other.MyProject.getScenemax()));
		Assert.Equal(2, other.MyScriptPart.getScenemax());
		Assert.True(other.MyScriptPart.Visible && other.tl.Visible);
	}

	[Fact]
	public void SaveWritesANewVersionWithItsTime()
	{
		mainframe mf = Ui.Project("Film", 1);
		mf.saveToolStripMenuItem_Click(null, EventArgs.Empty);
		mf.saveToolStripMenuItem_Click(null, EventArgs.Empty);
		XmlDocument doc = new XmlDocument();
		doc.Load("Film.xml");
		// Creation is version 1 and each save adds one, so two saves give 3, and every version has
		// its time set.
		Assert.Equal("3", doc.DocumentElement.GetAttribute("currentversion"));
		Assert.Equal("1", doc.DocumentElement.GetAttribute("scenemaximum"));
		Assert.Equal(3, doc.SelectNodes("/project/version[@time!='']").Count);
		doc.Load("Film/xml/scenes/scene1.xml");
		Assert.Equal(2, doc.SelectNodes("/scenes/scene").Count);
		// Saving also writes the scene's timeline, the library and the audio list.
		Assert.True(File.Exists("Film/xml/timeline/tlscene1.xml") && File.Exists("Film/xml/library.xml") && File.Exists("Film/audio/audio1.xml"));
	}

	[Fact]
	public void SaveAsCopiesTheProjectUnderANewName()
	{
		mainframe mf = Ui.Project("Film", 1);
		Ui.Write(mf.MyScriptPart, new[] { "ANN", "", "Hello." });
		Ui.When("saveas", f => { Ui.Field<TextBox>(f, "nameBox").Text = "Copy"; f.DialogResult = DialogResult.OK; });
		Ui.Click(mf, "saveAsToolStripMenuItem");
		Assert.True(File.Exists("Copy.xml") && File.Exists("Copy/xml/scenes/scene1.xml") && File.Exists("Copy/xml/timeline/tlscene1.xml") && File.Exists("Copy/xml/first.rtf"));
		// The copy carries the written line, not just empty files.
		Assert.Contains("Hello.", File.ReadAllText("Copy/xml/scenes/scene1.xml"));
		Ui.When("saveas", f => { Ui.Field<TextBox>(f, "nameBox").Text = "Film"; f.DialogResult = DialogResult.OK; });
		Ui.Click(mf, "saveAsToolStripMenuItem");
		// Saving under an existing name is refused with a message.
		Assert.Equal(new[] { "File already exists!" }, Ui.Messages.ToArray());
	}

	[Fact]
	public void WindowsOpenShowHideAndCloseAsked()
	{
		mainframe mf = Ui.Project("Film", 1);
		mf.detailToolStripMenuItem_Click(null, EventArgs.Empty);
		Assert.True(mf.MyDetailPart.Visible);
		Assert.Contains("Title: Film", Ui.Field<ListBox>(mf.MyDetailPart, "detailsBox").Items.Cast<string>());
		// This button fills the detail window's title page, which must then contain the project
		// title.
		Ui.Click(mf, "toolStripDropDownButton2");
		Assert.Contains("Film", Ui.Field<RichTextBox>(mf.MyDetailPart, "titlePage").Text);
		Ui.Click(mf, "helpToolStripMenuItem");
		Ui.Click(mf, "aboutToolStripMenuItem");
		Assert.Contains(mf.MdiChildren, f => f is Screenplay_new.Help.HelpFile && Ui.Field<TextBox>(f, "textBox1").Text.Contains("SCRIPT EDITOR"));
		Assert.Contains(mf.MdiChildren, f => f is Screenplay_new.about.AboutWindow);

		// Each click toggles the window and its menu check.
		foreach (string entry in new[] { "script", "timeline", "library" })
		{
			Ui.Click(mf, entry + "ToolStripMenuItem");
			Assert.False(Ui.Field<ToolStripMenuItem>(mf, entry + "ToolStripMenuItem").Checked);
			Ui.Click(mf, entry + "ToolStripMenuItem");
			Assert.True(Ui.Field<ToolStripMenuItem>(mf, entry + "ToolStripMenuItem").Checked);
		}
		// Closing a child only hides it: it is not disposed, and its menu entry is unchecked.
		foreach (Form child in new Form[] { mf.MyScriptPart, mf.tl, mf.MyMediaLibrary, mf.MyDetailPart })
			child.Close();
		Assert.False(mf.MyScriptPart.Visible || mf.tl.Visible || mf.MyMediaLibrary.Visible || mf.MyDetailPart.Visible || mf.MyScriptPart.IsDisposed);
		Assert.Equal("False False False False", string.Join(" ", new[] { "script", "timeline", "library", "detail" }.Select(n => Ui.Field<ToolStripMenuItem>(mf, n + "ToolStripMenuItem").Checked)));

		Ui.When("AskClose", DialogResult.OK);
		// Closing asks first, and the prepared OK lets the main window close and be disposed.
		mf.Close();
		Assert.True(mf.IsDisposed);
	}
}
