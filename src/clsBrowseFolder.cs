// Managed replacement for the shell's folder dialog (shell32 SHBrowseForFolder,
// SHGetPathFromIDList and SHGetMalloc), which does not exist under Mono. It shows Windows Forms'
// FolderBrowserDialog; the IntPtr it hands back carries the chosen path until IMalloc.Free.
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace BrowseFolder
{
	/// <summary>
	/// SHBrowseForFolder が返したﾒﾓﾘを解放する
	/// </summary>
	public interface IMalloc
	{
		void Free(IntPtr pv);
	}

	/// <summary>
	/// ﾌｫﾙﾀﾞ選択ﾀﾞｲｱﾛｸﾞ
	/// </summary>
	public class clsBrowseFolder
	{
		public struct BROWSEINFO
		{
			public IntPtr hwndOwner;
			public string lpszTitle;
			public int ulFlags;
			public int lParam;
		}

		private class clsMalloc : IMalloc
		{
			public void Free(IntPtr pv)
			{
				Marshal.FreeHGlobal(pv);
			}
		}

		public static IMalloc GetMalloc()
		{
			return new clsMalloc();
		}

		/// <summary>
		/// ﾌｫﾙﾀﾞを選ばせる。選ばれなければ IntPtr.Zero を返す
		/// </summary>
		public static IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = lpbi.lpszTitle;
			DialogResult dr = dlg.ShowDialog(Control.FromHandle(lpbi.hwndOwner));
			string path = dlg.SelectedPath;
			dlg.Dispose();
			if(dr != DialogResult.OK){return IntPtr.Zero;}
			return Marshal.StringToHGlobalUni(path);
		}

		/// <summary>
		/// 選ばれたﾌｫﾙﾀﾞのﾌﾙﾊﾟｽを pszPath に書く
		/// </summary>
		public static bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath)
		{
			pszPath.Append(Marshal.PtrToStringUni(pidl));
			return true;
		}
	}
}
