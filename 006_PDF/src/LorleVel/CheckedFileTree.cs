/*
 * Flattens a directory into a list of CheckedFileInfo nodes in depth-first order: each directory
 * comes first, then its subdirectories' subtrees, then its own files. The hierarchy lives in the
 * nodes' Parent links, not in list positions. For that reason the recursive check and visibility
 * methods scan the whole list for the children of each node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LorleVel
{
	public class CheckedFileTree : List<CheckedFileInfo>
	{
		public CheckedFileTree(DirectoryInfo directory)
		{
			var parent = new CheckedFileInfo(directory, null);
			AddRange(GetFileList(parent));
		}

		public IList<CheckedFileInfo> VisibleFileInfos 
		{ 
			get 
			{ 
				return this.Where(p => p.Visible).ToList(); 
			} 
		}

		/// <summary>
		/// Sets Checked on every descendant of fromRoot but not on fromRoot itself; a node not
		/// found in the list (by reference) changes nothing.
		/// </summary>
		public void CheckChildren(CheckedFileInfo fromRoot, Boolean enable)
		{
            var index = IndexOf(fromRoot);
			if (index >= 0)
			{
				var root = this[index];
				foreach (var fi in this.Where(p => p.Parent == root))
				{
					fi.Checked = enable;
					this.CheckChildren(fi, enable);
				}
			}
		}

		public void SwitchVisibleChildren(CheckedFileInfo fromRoot, Boolean enable)
		{
            var index = IndexOf(fromRoot);
			if (index >= 0)
			{
				var root = this[index];
				foreach (var fi in this.Where(p => p.Parent == root))
				{
					fi.Visible = enable;
					this.SwitchVisibleChildren(fi, enable);
				}
			}
		}

		public Boolean DeleteCheckedFiles()
		{
			var success = true;
			// Walks backwards so each directory's contents are deleted before the directory that
			// precedes them, which lets an emptied directory go too. A failure clears success but
			// deletion continues, and deleted nodes stay in the list.
			for (int i=Count - 1; i >= 0; i--)
			{
				try
				{
					if (this[i].Checked)
						this[i].FileInfo.Delete();
				}
				catch 
				{
					success = false;
				}
			}
			return success;
		}

		private static IEnumerable<CheckedFileInfo> GetFileList(CheckedFileInfo checkedFileInfo)
		{
			List<CheckedFileInfo> result = new List<CheckedFileInfo>();
			result.Add(checkedFileInfo);
			try
			{
				var currentDirInfo = new DirectoryInfo(checkedFileInfo.FileInfo.FullName);
				if (currentDirInfo != null)
				{
					foreach (DirectoryInfo dirInfo in currentDirInfo.GetDirectories())
					{
						CheckedFileInfo fi = new CheckedFileInfo(dirInfo, checkedFileInfo);
						result.AddRange(GetFileList(fi));
					}
					foreach (FileInfo file in currentDirInfo.GetFiles())
					{
						CheckedFileInfo newItem = new CheckedFileInfo(file, checkedFileInfo);
						result.Add(newItem);
					}
				}
			}
			catch { } // Not important
			return result;
		}
	}
}
