using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Screenplay_new;

/// <summary>
/// Drives the program's windows as a user would: answers its dialogs and message boxes while they show.
/// </summary>
static class Ui
{
	public static List<string> Messages = new List<string>();
	[ThreadStatic] static Timer timer;
	[ThreadStatic] static List<KeyValuePair<string, Action<Form>>> answers;

	/// <summary>
	/// A new working folder holding the start-up files, made the current one.
	/// </summary>
	public static string Folder(bool startupFiles = true)
	{
		string dir = Path.Combine(Path.GetTempPath(), "sp" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (startupFiles)
			foreach (string f in new[] { "language.xml", "config.xml", "help.txt" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f), Path.Combine(dir, f));
		Directory.SetCurrentDirectory(dir);
		Messages.Clear();
		if (timer == null)
		{
			answers = new List<KeyValuePair<string, Action<Form>>>();
			timer = new Timer { Interval = 50 };
			timer.Tick += Answer;
			timer.Start();
		}
		answers.Clear();
		return dir;
	}

	/// <summary>
	/// Message boxes are read and closed; the next dialog of the type named is answered by act.
	/// </summary>
	static void Answer(object sender, EventArgs e)
	{
		foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToArray())
		{
			if (f.GetType().Name == "MessageBoxForm")
			{
				Messages.Add(Field<string>(f, "msgbox_text"));
				f.DialogResult = DialogResult.OK;
				return;
			}
			int i = answers.FindIndex(a => a.Key == f.GetType().Name);
			if (i >= 0)
			{
				Action<Form> act = answers[i].Value;
				answers.RemoveAt(i);
				act(f);
				return;
			}
		}
	}

	public static void When(string type, Action<Form> act) { answers.Add(new KeyValuePair<string, Action<Form>>(type, act)); }

	public static void When(string type, DialogResult result) { When(type, f => f.DialogResult = result); }

	public static T Field<T>(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo field = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (field != null)
				return (T)field.GetValue(o);
		}
		throw new MissingFieldException(name);
	}

	/// <summary>
	/// Clicks the menu entry or the button that a window holds in the field named.
	/// </summary>
	public static void Click(object window, string name)
	{
		object item = Field<object>(window, name);
		if (item is ToolStripItem)
			((ToolStripItem)item).PerformClick();
		else
			((Button)item).PerformClick();
	}

	/// <summary>
	/// File > New, with the name, author and version typed into the dialog.
	/// </summary>
	public static void NewProject(mainframe mf, string name)
	{
		When("newProject", f =>
		{
			Field<TextBox>(f, "nameBox").Text = name;
			Field<TextBox>(f, "authorBox").Text = "Ann Author";
			Field<TextBox>(f, "versionBox").Text = "Draft";
			f.DialogResult = DialogResult.OK;
		});
		mf.newToolStripMenuItem_Click(null, EventArgs.Empty);
	}

	static IEnumerable<Control> All(Control c) { return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))); }

	/// <summary>
	/// Answers the next file dialog with the file.
	/// </summary>
	public static void Open(string file)
	{
		When("DialogForm", f =>
		{
			All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.GetFullPath(file);
			All(f).OfType<Button>().First(b => b.Text == "Open").PerformClick();
		});
	}

	/// <summary>
	/// A new project with scenes, made through the menu.
	/// </summary>
	public static mainframe Project(string name, int scenes)
	{
		Folder();
		mainframe mf = new mainframe();
		mf.Show();
		NewProject(mf, name);
		for (int i = 0; i < scenes; i++)
			Click(mf, "createSceneToolStripMenuItem");
		return mf;
	}

	/// <summary>
	/// Types the lines, one string array (speaker, direction, text) a row, into the selected scene.
	/// </summary>
	public static void Write(ScriptPart script, params string[][] lines)
	{
		TabControl tabs = Field<TabControl>(script, "tabControl1");
		DataGridView grid = (DataGridView)tabs.SelectedTab.Controls[0];
		foreach (string[] line in lines)
			grid.Rows.Add(line);
	}
}
