/*
 * End-to-end tests that install the built program with a chosen INI, start it with image paths as
 * arguments, and inspect the files it leaves. Each run must exit by itself with code 0, so every
 * INI turns off the type prompt and the end message.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static iConverter.Tests.Helpers;

namespace iConverter.Tests
{
	/// <summary>The built iconverter.exe, started with files as a user starts it.</summary>
	public class ExeTests
	{
		[Fact]
		public void CommandLineConvertsEachFileWithTheIniSettingsAndCloses()
		{
			// Image Type=2 is GIF in the list order. Size Type=2 gives exactly px2 x py2, so both
			// 40x40 and 50x10 come out 30x20, written beside their sources.
			string dir = Install("[Image]\nType=2\n[Size]\nType=2\npx2=30\npy2=20\n[setting]\nChangeSelect=0\nEndMessage=0\n");
			string src = NewDir();
			string png = MakeImage(Path.Combine(src, "a.png"), 40, 40, ImageFormat.Png);
			string jpg = MakeImage(Path.Combine(src, "b.jpg"), 50, 10, ImageFormat.Jpeg);

			RunExe(dir, png, jpg);

			Assert.Equal("30x20 Gif", Describe(Path.Combine(src, "a.gif")));
			Assert.Equal("30x20 Gif", Describe(Path.Combine(src, "b.gif")));
		}

		[Fact]
		public void OutputFolderReceivesTheFileUnderTheSourceName()
		{
			string outDir = NewDir();
			// Output Type=1 sends results to Folder, and Type=4 is PNG. The source folder must
			// still hold only its original file.
			string dir = Install("[Image]\nType=4\n[Output]\nType=1\nFolder=" + outDir + "\n[setting]\nChangeSelect=0\nEndMessage=0\n");
			string src = NewDir();
			string bmp = MakeImage(Path.Combine(src, "photo.bmp"), 12, 8, ImageFormat.Bmp);

			RunExe(dir, bmp);

			Assert.Equal(new[] { Path.Combine(outDir, "photo.png") }, Directory.GetFiles(outDir));
			Assert.Equal("12x8 Png", Describe(Path.Combine(outDir, "photo.png")));
			Assert.Equal(new[] { bmp }, Directory.GetFiles(src));
		}

		[Fact]
		public void SettingsWrittenBySetIniFileDriveTheConversion()
		{
			string outDir = NewDir();
			frmiconverter frm = new frmiconverter();
			// Index 3 is JPEG. With rbtnImageSize2, px1 and py1 act as percentages: 50% of 41 and
			// 25% of 40 come out 20x10.
			Field<ComboBox>(frm, "cmbImageType").SelectedIndex = 3;
			Field<RadioButton>(frm, "rbtnImageSize2").Checked = true;
			Field<NumericUpDown>(frm, "nudImageSizePX1").Value = 50;
			Field<NumericUpDown>(frm, "nudImageSizePY1").Value = 25;
			Field<RadioButton>(frm, "rbtnOutput2").Checked = true;
			Field<TextBox>(frm, "tbxOutputFolder").Text = outDir;
			File.Delete(HostIni);
			try
			{
				frm.set_ini_file();
				// set_ini_file writes the window's settings to the host INI, and that text becomes
				// the installed copy's INI.
				string dir = Install(File.ReadAllText(HostIni));
				string src = NewDir();
				string png = MakeImage(Path.Combine(src, "pic.png"), 41, 40, ImageFormat.Png);

				RunExe(dir, png);

				Assert.Equal("20x10 Jpeg", Describe(Path.Combine(outDir, "pic.jpeg")));
			}
			finally
			{
				File.Delete(HostIni);
				frm.Dispose();
			}
		}
	}
}
