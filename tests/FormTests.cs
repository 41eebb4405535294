/*
 * In-process tests that drive frmiconverter through reflection, calling its private handlers and
 * reading its private controls, while Answering closes each modal dialog or message box a call
 * opens. The host INI is deleted before and after every test, so Load sees defaults unless a test
 * writes the file first. NewForm sets the controls directly without Load. Each test then checks
 * one path: startup settings, drag and drop, per-type conversion, saving on OK, the warnings, or
 * the menu items.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IniFile;
using Xunit;
using static iConverter.Tests.Helpers;

namespace iConverter.Tests
{
	/// <summary>frmiconverter inside the test process; its dialogs are answered by a timer.</summary>
	public class FormTests : IDisposable
	{
		public FormTests()
		{
			// xUnit builds a new instance for each test, so this runs once per test.
			File.Delete(HostIni);
		}

		public void Dispose()
		{
			File.Delete(HostIni);
		}

		/// <summary>A window as Load leaves it with an empty INI, but with its messages off.</summary>
		static frmiconverter NewForm()
		{
			frmiconverter frm = new frmiconverter();
			Field<ComboBox>(frm, "cmbImageType").SelectedIndex = 0;
			Field<RadioButton>(frm, "rbtnImageSize1").Checked = true;
			Field<RadioButton>(frm, "rbtnOutput1").Checked = true;
			return frm;
		}

		static string Settings(frmiconverter frm)
		{
			// The order is: type index, JPEG quality, px1, py1, px2, py2, the two non-default size
			// radios, the folder radio, folder text, end message, change select and TopMost. This
			// matches the strings asserted in the Load test.
			return string.Join(",", Field<ComboBox>(frm, "cmbImageType").SelectedIndex,
				Field<NumericUpDown>(frm, "nudJpegQuality").Value, Field<NumericUpDown>(frm, "nudImageSizePX1").Value,
				Field<NumericUpDown>(frm, "nudImageSizePY1").Value, Field<NumericUpDown>(frm, "nudImageSizePX2").Value,
				Field<NumericUpDown>(frm, "nudImageSizePY2").Value, Field<RadioButton>(frm, "rbtnImageSize2").Checked,
				Field<RadioButton>(frm, "rbtnImageSize3").Checked, Field<RadioButton>(frm, "rbtnOutput2").Checked,
				Field<TextBox>(frm, "tbxOutputFolder").Text, Field<CheckBox>(frm, "chbEndMessage").Checked,
				Field<CheckBox>(frm, "chbChangeSelect").Checked, frm.TopMost);
		}

		[Fact]
		public void LoadShowsTheIniSettingsOrTheDefaults()
		{
			// Under the test host, Load takes the host's own arguments for files: it asks the type
			// when ChangeSelect is on, then warns that they are unsupported. The settings are read
			// off the window at its first dialog.
			string shown = null;
			frmiconverter frm = null;
			// Only the first modal window is recorded, but every one is closed so Show can return.
			Action<Form> answer = f => { if (shown == null) shown = f.GetType().Name + ":" + Settings(frm); f.Close(); };

			File.WriteAllText(HostIni, "[Image]\nType=3\nJpegQuality=55\n[Size]\npx1=50\npy1=60\npx2=70\npy2=80\nType=2\n" +
				"[Output]\nType=1\nFolder=/tmp/out\n[setting]\nEndMessage=0\nChangeSelect=0\nTopMost=1\n");
			using (frm = new frmiconverter())
				Answering(frm.Show, answer);
			// Type=3 shows index 3, Size Type=2 checks rbtnImageSize3, and Output Type=1 checks
			// rbtnOutput2. With ChangeSelect=0 the first modal window is the message box, not the
			// type prompt.
			Assert.Equal("MessageBoxForm:3,55,50,60,70,80,False,True,True,/tmp/out,False,False,True", shown);

			File.Delete(HostIni);
			shown = null;
			using (frm = new frmiconverter())
				Answering(frm.Show, answer);
			// With no INI, the defaults are quality 80, every size 100, and EndMessage and
			// ChangeSelect on, so the type prompt comes first.
			Assert.Equal("frmChangeSelect:0,80,100,100,100,100,False,False,False,,True,True,False", shown);
		}

		[Fact]
		public void DropAsksTheTypeOncePerBatchAndConvertsEachFile()
		{
			string src = NewDir();
			string a = MakeImage(Path.Combine(src, "a.bmp"), 10, 10, ImageFormat.Bmp);
			string b = MakeImage(Path.Combine(src, "b.gif"), 10, 10, ImageFormat.Gif);
			DataObject files = new DataObject(DataFormats.FileDrop, new[] { a, b });
			frmiconverter frm = NewForm();
			Field<CheckBox>(frm, "chbChangeSelect").Checked = true;

			DragEventArgs enter = new DragEventArgs(files, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Call(frm, "frmiconverter_DragEnter", frm, enter);
			// Only a file drop gets Copy|Move; the text drop below is left at None.
			Assert.Equal(DragDropEffects.Copy | DragDropEffects.Move, enter.Effect);
			DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "a.bmp"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
			Call(frm, "frmiconverter_DragEnter", frm, text);
			Assert.Equal(DragDropEffects.None, text.Effect);

			// The dialog opens once, showing the window's type; PNG chosen with OK becomes the
			// window's type, is saved, and both files come out as PNG.
			int offered = -1;
			// The answer switches to index 4, PNG, and clicks OK.
			List<Form> dialogs = Answering(() => Call(frm, "frmiconverter_DragDrop", frm, new DragEventArgs(files, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy)),
				f => { ComboBox types = ((frmChangeSelect)f).cmbImageType; offered = types.SelectedIndex; types.SelectedIndex = 4; f.AcceptButton.PerformClick(); });
			Assert.Single(dialogs);
			Assert.Equal(0, offered);
			Assert.Equal(4, Field<ComboBox>(frm, "cmbImageType").SelectedIndex);
			// The chosen type is stored under Image/Type in the host INI.
			Assert.Equal(4, new clsIniFile(HostIni).ReadInt("Image", "Type", -1));
			Assert.Equal("10x10 Png", Describe(Path.Combine(src, "a.png")));
			Assert.Equal("10x10 Png", Describe(Path.Combine(src, "b.png")));

			// Closing the dialog without a change keeps the type.
			string c = MakeImage(Path.Combine(src, "c.jpg"), 10, 10, ImageFormat.Jpeg);
			// Closing without OK still reports the list's index, which still shows PNG, so c.jpg
			// becomes c.png.
			Answering(() => Call(frm, "frmiconverter_DragDrop", frm, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { c }), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy)),
				f => f.Close());
			Assert.Equal("10x10 Png", Describe(Path.Combine(src, "c.png")));
			frm.Dispose();
		}

		[Fact]
		public void EachTypeIsSavedUnderItsExtensionAndJpegTakesItsQuality()
		{
			string src = NewDir();
			string jpg = MakeImage(Path.Combine(src, "in.jpg"), 64, 48, ImageFormat.Jpeg);
			frmiconverter frm = NewForm();
			ComboBox types = Field<ComboBox>(frm, "cmbImageType");

			// EMF and WMF have no encoder: the program writes those metafiles itself.
			string[] expected = { "in.bmp Bmp", "in.emf Emf", "in.gif Gif", "in.jpeg Jpeg", "in.png Png", "in.tiff Tiff", "in.wmf Wmf" };
			for (int i = 0; i < expected.Length; i++)
			{
				// Each pass converts the same JPEG with the next list index. Both the file name's
				// extension and the format read back from its content must match.
				types.SelectedIndex = i;
				Assert.Equal(0, Call(frm, "image_converter", jpg));
				string name = expected[i].Split(' ')[0];
				// Describe gives text such as "64x48 Jpeg"; only the word after the space is
				// compared.
				Assert.Equal(expected[i], name + " " + Describe(Path.Combine(src, name)).Split(' ')[1]);
			}

			// The designer's quality of 80 against the lowest, 5.
			string jpeg = Path.Combine(src, "in.jpeg");
			long at80 = new FileInfo(jpeg).Length;
			// Deleting the first result keeps the second conversion from meeting an overwrite
			// prompt; the lower quality must then give fewer bytes.
			File.Delete(jpeg);
			Field<NumericUpDown>(frm, "nudJpegQuality").Value = 5;
			types.SelectedIndex = 3;
			Call(frm, "image_converter", jpg);
			Assert.True(new FileInfo(jpeg).Length < at80);
			frm.Dispose();
		}

		[Fact]
		public void OkSavesEverySettingWhileCancelAndExitSaveNothing()
		{
			frmiconverter frm = NewForm();
			Field<ComboBox>(frm, "cmbImageType").SelectedIndex = 5;
			Field<NumericUpDown>(frm, "nudJpegQuality").Value = 40;
			Field<RadioButton>(frm, "rbtnImageSize3").Checked = true;
			Field<NumericUpDown>(frm, "nudImageSizePX2").Value = 640;
			Field<NumericUpDown>(frm, "nudImageSizePY2").Value = 480;
			Field<NumericUpDown>(frm, "nudImageSizePX1").Value = 30;
			Field<NumericUpDown>(frm, "nudImageSizePY1").Value = 20;
			Field<RadioButton>(frm, "rbtnOutput2").Checked = true;
			Field<TextBox>(frm, "tbxOutputFolder").Text = "/tmp/out";
			Field<CheckBox>(frm, "chbEndMessage").Checked = true;
			Field<CheckBox>(frm, "chbFormTopMost").Checked = true;

			// OK writes all four sections in this exact order and disposes the form.
			// rbtnImageSize3 is stored as Size Type=2 and rbtnOutput2 as Output Type=1.
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			Assert.True(frm.IsDisposed);
			Assert.Equal(new[] { "[Image]", "Type=5", "JpegQuality=40", "[Size]", "px1=30", "py1=20", "px2=640", "py2=480", "Type=2",
				"[Output]", "Type=1", "Folder=/tmp/out", "[setting]", "EndMessage=1", "ChangeSelect=0", "TopMost=1" }, File.ReadAllLines(HostIni));

			File.Delete(HostIni);
			// Cancel and Exit close the form too, but the INI deleted above stays absent.
			foreach (string handler in new[] { "btnCancel_Click", "mnuExit_Click" })
			{
				frm = NewForm();
				Call(frm, handler, null, EventArgs.Empty);
				Assert.True(frm.IsDisposed);
				Assert.False(File.Exists(HostIni));
			}
		}

		[Fact]
		public void WarningsSkipTheFileAndTheOverwritePromptDecides()
		{
			string src = NewDir();
			string png = MakeImage(Path.Combine(src, "in.png"), 8, 8, ImageFormat.Png);
			File.WriteAllText(Path.Combine(src, "notes.txt"), "x");
			frmiconverter frm = NewForm();
			Field<CheckBox>(frm, "chbEndMessage").Checked = true;
			List<string> texts = new List<string>();
			DialogResult reply = DialogResult.OK;
			// Each call records every message text in order and answers with reply.
			// image_converter returns 1 when it skips a file and 0 when it writes one.
			Func<string, int> convert = file =>
			{
				int ret = 0;
				texts.Clear();
				Answering(() => ret = (int)Call(frm, "image_converter", file), f => { texts.Add(MessageText(f)); f.DialogResult = reply; });
				return ret;
			};

			Assert.Equal(1, convert(Path.Combine(src, "notes.txt")));
			Assert.Equal(new[] { "notes.txtは対応していないﾌｧｲﾙ形式です" }, texts);
			File.WriteAllText(Path.Combine(src, "bad.png"), "x");
			// An image extension on content that is not an image gets its own warning, distinct
			// from an unknown extension.
			Assert.Equal(1, convert(Path.Combine(src, "bad.png")));
			Assert.Equal(new[] { "bad.pngは画像として読み込めません" }, texts);

			Field<ComboBox>(frm, "cmbImageType").SelectedIndex = 4;
			// Index 4 (PNG) on a PNG source would give the same file name, so the file is refused.
			Assert.Equal(1, convert(png));
			Assert.Equal(new[] { "変換前後のﾌｧｲﾙ名が同じです" }, texts);

			Field<ComboBox>(frm, "cmbImageType").SelectedIndex = 0;
			Assert.Equal(0, convert(png));
			Assert.Equal(new[] { "in.bmpの作成が終わりました" }, texts);

			string bmp = Path.Combine(src, "in.bmp");
			File.WriteAllText(bmp, "old");
			// No at the overwrite prompt keeps the old file and counts as skipped; Yes below
			// replaces it.
			reply = DialogResult.No;
			Assert.Equal(1, convert(png));
			Assert.Equal(new[] { Path.GetFullPath(bmp) + "を上書きしましすか?" }, texts);
			Assert.Equal("old", File.ReadAllText(bmp));
			reply = DialogResult.Yes;
			Assert.Equal(0, convert(png));
			Assert.Equal("8x8 Bmp", Describe(bmp));

			Field<RadioButton>(frm, "rbtnOutput2").Checked = true;
			Field<TextBox>(frm, "tbxOutputFolder").Text = Path.Combine(src, "missing");
			// A missing output folder is reported and nothing is written.
			Assert.Equal(1, convert(png));
			Assert.Equal(new[] { "出力ﾌｫﾙﾀﾞがありません" }, texts);
			frm.Dispose();
		}

		[Fact]
		public void DownloadHandsTheDownloadPageToTheBrowser()
		{
			string bin = NewDir();
			string record = Path.Combine(bin, "url");
			// A stub xdg-open placed first on PATH records its first argument, so the test sees
			// what the handler hands to the browser launcher without opening one.
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + record + "\n");
			System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			try
			{
				Call(NewForm(), "mnuDownload_Click", null, EventArgs.Empty);
				// The launcher runs in its own process, so the test polls up to 100 times at 100
				// ms, about 10 seconds.
				for (int i = 0; i < 100 && !File.Exists(record); i++) Thread.Sleep(100);
				Assert.Equal("http://downloads.example/index.html\n", File.ReadAllText(record));
			}
			finally
			{
				// PATH is restored even when the assertion fails.
				Environment.SetEnvironmentVariable("PATH", path);
			}
		}

		[Fact]
		public void AboutShowsTheAssemblyVersion()
		{
			string version = typeof(frmiconverter).Assembly.GetName().Version.ToString();
			string[] texts = null;
			List<Form> dialogs = Answering(() => Call(NewForm(), "mnuAbout_Click", null, EventArgs.Empty),
				f => { texts = f.Controls.Cast<Control>().Select(c => c.Text).ToArray(); f.AcceptButton.PerformClick(); });
			Assert.IsType<frmAboutBox>(Assert.Single(dialogs));
			Assert.Contains("i-converter", texts);
			Assert.Contains(texts, t => t.Contains(version));
		}
	}
}
