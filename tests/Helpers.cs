using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using iConverter;
using Xunit;

// The in-process tests share iconverter.ini beside the test host and the static m_ImageType.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iConverter.Tests
{
	static class Helpers
	{
		/// <summary>The INI file that frmiconverter reads and writes inside this test process.</summary>
		public static readonly string HostIni = Path.Combine(Application.StartupPath, "iconverter.ini");

		public static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "iconverter-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Draws a w x h gradient and saves it in the given format.</summary>
		public static string MakeImage(string path, int w, int h, ImageFormat format)
		{
			using (Bitmap bmp = new Bitmap(w, h))
			{
				for (int x = 0; x < w; x++)
					for (int y = 0; y < h; y++)
						bmp.SetPixel(x, y, Color.FromArgb(x * 255 / w, y * 255 / h, (x * y) % 256));
				bmp.Save(path, format);
			}
			return path;
		}

		/// <summary>Returns the size and the format that the file's content holds.</summary>
		public static string Describe(string path)
		{
			using (Image img = Image.FromFile(path))
				return img.Width + "x" + img.Height + " " + new ImageFormatConverter().ConvertToString(img.RawFormat);
		}

		public static T Field<T>(object obj, string name)
		{
			return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
		}

		public static object Call(object obj, string name, params object[] args)
		{
			return obj.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(obj, args);
		}

		/// <summary>
		/// Runs action while a timer hands each modal window that opens (dialog or message box) to
		/// answer, which must close it. Returns those windows in the order they opened.
		/// </summary>
		public static List<Form> Answering(Action action, Action<Form> answer)
		{
			List<Form> seen = Application.OpenForms.Cast<Form>().ToList();
			int before = seen.Count;
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					{
						if (f.Modal && f.Visible && !seen.Contains(f))
						{
							seen.Add(f);
							answer(f);
						}
					}
				};
				timer.Start();
				action();
			}
			return seen.GetRange(before, seen.Count - before);
		}

		/// <summary>The text of a message box (Mono's MessageBoxForm keeps it in msgbox_text).</summary>
		public static string MessageText(Form box)
		{
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
		}

		/// <summary>Copies the built program into a new folder, with iconverter.ini holding ini.</summary>
		public static string Install(string ini)
		{
			string dir = NewDir();
			string bin = AppDomain.CurrentDomain.BaseDirectory;
			foreach (string f in Directory.GetFiles(bin, "iconverter.exe*").Concat(Directory.GetFiles(bin, "System.*.dll")))
				File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
			File.WriteAllText(Path.Combine(dir, "iconverter.ini"), ini);
			return dir;
		}

		/// <summary>Starts the installed iconverter.exe with files, as a user does, and waits for it to close.</summary>
		public static void RunExe(string dir, params string[] files)
		{
			ProcessStartInfo psi = new ProcessStartInfo("mono",
				"\"" + Path.Combine(dir, "iconverter.exe") + "\" " + string.Join(" ", files.Select(f => "\"" + f + "\"")));
			psi.UseShellExecute = false;
			using (Process p = Process.Start(psi))
			{
				bool exited = p.WaitForExit(60000);
				if (!exited) p.Kill();
				Assert.True(exited, "iconverter.exe did not close by itself");
				Assert.Equal(0, p.ExitCode);
			}
		}
	}
}
