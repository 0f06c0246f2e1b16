/*
 * Drives the media library window of a project made by Ui.Project, and also the print windows,
 * through private controls reached with Ui.Field and reflection. Files added to the library are
 * copied into the project's media folder and listed with their name and kind. Dragging an entry
 * onto the timeline places it there as a clip. Printing is checked on the text of the second print
 * window and by drawing one page onto a bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Screenplay_new;
using Screenplay_new.Druckfenster;
using Xunit;

public class LibraryWindowTests
{
	public static string Entries(MediaLibrary2 library)
	{
		// Each entry is shown as its text and its second column, the kind, for example
		// g.wav|Audio.
		return string.Join(" ", Ui.Field<ListView>(library, "list").Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text));
	}

	[Fact]
	public void MediaAreAddedPlayedDraggedAndRemoved()
	{
		mainframe mf = Ui.Project("Film", 1);
		MediaLibrary2 library = mf.MyMediaLibrary;
		File.WriteAllText("picture.png", "not a sound");
		foreach (string file in new[] { Wav.Make("g.wav", 1), "picture.png" })
			library.addFile(file);
		Assert.Equal("g.wav|Audio picture.png|Image", Entries(library));
		Assert.True(File.Exists("Film/media/g.wav") && File.Exists("Film/media/picture.png"));
		ListView list = Ui.Field<ListView>(library, "list");
		list.Items[0].Selected = true;
		Ui.Click(library, "playButton");
		Assert.Equal("Playing g.wav", Ui.Field<Label>(library, "statusLabel").Text);
		Ui.Click(library, "stopButton");
		Assert.Equal("Stopped", Ui.Field<Label>(library, "statusLabel").Text);

		// The drag carries the entry's Tag, the file path, as a file drop, and the timeline's
		// private DragDrop handler is called by reflection. The 1-second file becomes 25 frames on
		// audio track 1, starting at frame 0.
		DataObject drag = new DataObject(DataFormats.FileDrop, new string[] { (string)list.Items[0].Tag });
		typeof(Screenplay_new.Timeline.timeline).GetMethod("timeline_DragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(mf.tl, new object[] { list, new DragEventArgs(drag, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
		Assert.Equal("Audio 1|g.wav|0|25", TimelineTests.Clips(mf.tl));

		list.Items[0].Selected = false;
		list.Items[1].Selected = true;
		// Only the selected picture is removed; g.wav stays.
		Ui.Click(library, "removeButton");
		Assert.Equal("g.wav|Audio", Entries(library));
	}

	[Fact]
	public void PrintShowsTheTitlePageAndEveryScene()
	{
		mainframe mf = Ui.Project("Film", 2);
		Ui.Write(mf.MyScriptPart, new[] { "ANN", "softly", "Hello there." });
		Ui.Click(mf, "importToolStripMenuItem");
		Ui.Click(mf.MyScriptPart, "printButton");
		Screenplay_new.Druckfenster.Druck[] windows = mf.MdiChildren.OfType<Screenplay_new.Druckfenster.Druck>().ToArray();
		Assert.Equal(2, windows.Length);
		string text = Ui.Field<RichTextBox>(windows[1], "page").Text;
		Assert.Matches("(?s)Film.*by.*Ann Author.*VERSION: Draft.*1\\. SCENE 1\n.*2\\. SCENE 2\n+ANN\n\\(softly\\)\nHello there\\.", text);
		// Without an installed printer, the print button reports that instead of printing.
		if (PrinterSettings.InstalledPrinters.Count == 0)
		{
			Ui.Click(windows[1], "printButton");
			Assert.Equal(new[] { "No printer is installed on this machine." }, Ui.Messages.ToArray());
		}

		// Printed onto a Letter page backed by a bitmap, in points as Mono's printer pages are: text shows,
		// and the title page's blank lines take room.
		typeof(Druck).GetField("lines", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(windows[1], text.Split('\n'));
		using (Bitmap sheet = new Bitmap(850, 1100))
		using (Graphics g = Graphics.FromImage(sheet))
		{
			g.Clear(Color.White);
			g.PageUnit = GraphicsUnit.Point;
			PrintPageEventArgs page = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
			typeof(Druck).GetMethod("document_PrintPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(windows[1], new object[] { null, page });
			Assert.True(page.HasMorePages);
			// At least one of the 850 × 1100 pixels with red under 128 shows that text was drawn
			// on the white sheet.
			Assert.Contains(Enumerable.Range(0, 850 * 1100), i => sheet.GetPixel(i % 850, i / 850).R < 128);
		}
	}
}
