// Managed replacement for the Windows profile calls (GetPrivateProfileString,
// WritePrivateProfileString) that iconverter.ini was read and written with; they do not exist
// under Mono.
using System;
using System.Collections.Generic;
using System.IO;

namespace IniFile
{
	/// <summary>
	/// iniﾌｧｲﾙ([section] と key=value の行)を読み書きする
	/// </summary>
	public class clsIniFile
	{
		/// <summary>
		/// Path of the INI file. Every read and write reopens it, so nothing is cached between
		/// calls, and edits made elsewhere show up on the next call.
		/// </summary>
		private string m_FileName;

		public clsIniFile(string filename)
		{
			m_FileName = filename;
		}

		/// <summary>
		/// 文字列を読む。ﾌｧｲﾙ、ｾｸｼｮﾝ、ｷｰがなければ既定値を返す
		/// </summary>
		public string ReadString(string section, string key, string def)
		{
			int end;
			List<string> lines = ReadLines();
			int i = FindKey(lines, section, key, out end);
			if(i < 0){return def;}
			// The value is everything after the first '=', trimmed, so a line "Folder = /tmp/out
			// dir " gives "/tmp/out dir".
			return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// 整数を読む。整数でなければ既定値を返す
		/// </summary>
		public int ReadInt(string section, string key, int def)
		{
			int ret_val;
			// An absent key reads as "", which TryParse rejects, so a missing key and a
			// non-numeric value such as "Type=x" both give def.
			if(int.TryParse(ReadString(section, key, ""), out ret_val)){return ret_val;}
			return def;
		}

		/// <summary>
		/// 文字列を書く。ﾌｧｲﾙ、ｾｸｼｮﾝ、ｷｰは必要に応じて作る
		/// </summary>
		public void WriteString(string section, string key, string value)
		{
			int end;
			List<string> lines = ReadLines();
			int i = FindKey(lines, section, key, out end);
			if(i >= 0)
			{
				// The key is rewritten with the caller's spelling, so "Type=x" becomes "TYPE=3"
				// after WriteString("IMAGE", "TYPE", "3").
				lines[i] = key + "=" + value;
			}
			else
			{
				// When there is no matching section, a header is appended at the end of the file
				// and the key goes right after it.
				if(end < 0)
				{
					lines.Add("[" + section + "]");
					end = lines.Count;
				}
				lines.Insert(end, key + "=" + value);
			}
			// The whole file is rewritten from the edited list, so every other line stays in
			// place.
			File.WriteAllLines(m_FileName, lines.ToArray());
		}

		private List<string> ReadLines()
		{
			if(File.Exists(m_FileName) == false){return new List<string>();}
			return new List<string>(File.ReadAllLines(m_FileName));
		}

		/// <summary>
		/// ｷｰの行を探す。end にはｾｸｼｮﾝの最後の行の次(ｾｸｼｮﾝがなければ -1)を返す
		/// </summary>
		private static int FindKey(List<string> lines, string section, string key, out int end)
		{
			bool in_section = false;
			end = -1;
			for(int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if(line.StartsWith("[") && line.EndsWith("]"))
				{
					// Headers compare trimmed and without regard to case. A repeated header
					// re-enters the section, and end then follows the later copy.
					in_section = String.Compare(line.Substring(1, line.Length - 2).Trim(), section, true) == 0;
					if(in_section){end = i + 1;}
					continue;
				}
				// Only non-blank lines inside the section move end, so an inserted key lands
				// before the blank line that separates it from the next section.
				if(in_section == false || line.Length == 0){continue;}
				end = i + 1;
				int eq = line.IndexOf('=');
				// The first match in the section wins. A line without '=' moves end but never
				// matches.
				if(eq >= 0 && String.Compare(line.Substring(0, eq).Trim(), key, true) == 0){return i;}
			}
			return -1;
		}
	}
}
