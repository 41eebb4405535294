using System.IO;
using IniFile;
using Xunit;

namespace iConverter.Tests
{
	public class IniFileTests
	{
		[Fact]
		public void ReadsDefaultsAndWritesSectionsAndKeysInPlace()
		{
			string path = Path.Combine(Helpers.NewDir(), "iconverter.ini");
			clsIniFile ini = new clsIniFile(path);

			// A missing file gives the defaults.
			Assert.Equal("def", ini.ReadString("Output", "Folder", "def"));
			Assert.Equal(7, ini.ReadInt("Image", "Type", 7));

			File.WriteAllText(path, "; note\n[Image]\nType=x\n\n[setting]\nTopMost=0\n");
			// A value that is no whole number, a missing key and a missing section give the default.
			Assert.Equal(80, ini.ReadInt("image", "type", 80));
			Assert.Equal(80, ini.ReadInt("Image", "JpegQuality", 80));
			Assert.Equal(1, ini.ReadInt("Size", "Type", 1));

			// Names compare without regard to case; a key is replaced, added to its own section,
			// or added with a new section, and every other line stays.
			ini.WriteString("IMAGE", "TYPE", "3");
			ini.WriteString("image", "JpegQuality", "55");
			ini.WriteString("Output", "Folder", "/tmp/out dir");
			Assert.Equal(new[] { "; note", "[Image]", "TYPE=3", "JpegQuality=55", "", "[setting]", "TopMost=0", "[Output]", "Folder=/tmp/out dir" },
				File.ReadAllLines(path));
			Assert.Equal(3, ini.ReadInt("image", "type", 0));
			Assert.Equal("/tmp/out dir", ini.ReadString("OUTPUT", "folder", ""));
		}
	}
}
