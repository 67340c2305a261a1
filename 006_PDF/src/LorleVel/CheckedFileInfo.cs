/*
 * Wraps one file or directory as a node in a checkable tree, recording its depth, its parent node
 * and, for files, its size in bytes. Building a node with a parent marks that parent as non-empty,
 * so a directory's emptiness is settled only after all its children exist. ISelectable access
 * returns the full path as key and the bare name as display name.
 */
using System;
using System.IO;
using System.Linq;

namespace LorleVel
{
	public class CheckedFileInfo : ISelectable
	{
		private Boolean empty;
		private long fileSize;
        private FileSystemInfo fileinfo;
        private CheckedFileInfo parent;
        private int level;

		public Boolean Checked { get; set; }
		public Boolean Visible { get; set; }
		public Boolean DirectoryOpen { get; set; }

		public int Level { get { return level; } }
		public Boolean IsFile { get { return fileinfo is FileInfo; } }
		public Boolean IsEmpty { get { return (!IsFile) && (empty); } }
		public FileSystemInfo FileInfo { get { return fileinfo; } }
		public CheckedFileInfo Parent { get { return parent; } }
		public long FileSize { get { return fileSize; } }

		public CheckedFileInfo(FileSystemInfo fileinfo, CheckedFileInfo parent)
		{
			this.empty = true;
			this.Visible = true;
			this.DirectoryOpen = true;
			this.fileinfo = fileinfo;
			// The root gets level 0 and each child gets its parent's level plus one, so a
			// grandchild of the root is 2.
			level = parent != null ? parent.Level + 1 : 0;
			this.parent = parent;
			if (this.Parent != null)
				parent.empty = false;
			// Only FileInfo carries a Length, so directories report size 0.
			FileInfo f = fileinfo as FileInfo;
			if (f != null)
				fileSize = f.Length;
			else
				fileSize = 0;
		}

		public object GetKey()
		{
			return FileInfo.FullName;
		}

		public object GetName()
		{
			return FileInfo.Name;
		}

		public override string ToString()
		{
			String result = "";
			// Indents three spaces per level: level 2 puts six spaces before the name.
			for (int i = 0; i < level; i++)
				result += "   ";
			return result + FileInfo.Name;
		}

		/// <summary>
		/// Returns true when the full path contains SDF or DB in any letter case, as with
		/// C:\Data\Orders.sdf, or when the size exceeds 5,000,000 bytes; a null fileinfo counts as
		/// unprotected.
		/// </summary>
		public bool IsProtected()
		{
            if (fileinfo == null)
                return false;

            if (fileinfo.FullName.Contains("SDF", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (fileinfo.FullName.Contains("DB", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (fileinfo.FullName.EndsWith("DB", StringComparison.InvariantCultureIgnoreCase)) 
            {
                return true;
            }
            if (FileSize > 5000000)
            {
                return true;
            }
            return false;
		}
	}
}
