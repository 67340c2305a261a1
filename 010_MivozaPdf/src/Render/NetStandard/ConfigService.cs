using System;

namespace Mivoza.Pdf.Render.NetStandard
{
	class ConfigService
	{
		int firstWindow;
		double variableMap;
		double idInitialized;
		double propStoreSet;
		double windowDisposed;
		double sessionHeader;
		double nameCollection;
		DiskTree propStoreHeader;
		bool activeWrapper;
		bool rootCancel;
		GroupScope currentQuery;
		GroupScope containerInstance;
		GroupScope managerDisposed;
		ushort[] currentManager;
		ushort[] firstUrl;
		ushort[] childVariable;
		ushort[] addressCollection;

		internal ConfigService()
		{
			// Fallback width entry used when no range matches: a range covering every code from 0
			// to 65535 with width 1000.
			childVariable = new ushort[] { 0, UInt16.MaxValue, 1000 };
			// Starts empty rather than null so readers can take its length without a null check.
			firstUrl = new ushort[0];
			rootCancel = true;
		}

		internal Int32 RegisterOptions { get => firstWindow; set => firstWindow = value; }

		internal double ShowActivator { get => variableMap; set => variableMap = value; }

		internal double SelectAssembly { get => idInitialized; set => idInitialized = value; }

		internal double InsertStream { get => propStoreSet; set => propStoreSet = value; }

		internal double UncheckRegistry { get => windowDisposed; set => windowDisposed = value; }

		internal double DisposeDockingPane { get => sessionHeader; set => sessionHeader = value; }

		internal double NavigateDockingPane { get => nameCollection; set => nameCollection = value; }

		internal DiskTree ListEmulator { get => propStoreHeader; set => propStoreHeader = value; }

		internal bool DisconnectDrive { get => activeWrapper; set => activeWrapper = value; }

		internal bool ToggleEmulator { get => rootCancel; set => rootCancel = value; }

		internal GroupScope GenerateContext { get => currentQuery; set => currentQuery = value; }

		internal GroupScope InsertStub { get => containerInstance; set => containerInstance = value; }

		internal GroupScope UncheckCommand { get => managerDisposed; set => managerDisposed = value; }

		internal UInt16[] OrderStore { get => currentManager; set => currentManager = value; }

		internal UInt16[] SearchResource { get => firstUrl; set => firstUrl = value; }

		internal UInt16[] TestMenuItem { get => childVariable; set => childVariable = value; }

		internal UInt16[] GenerateOptions { get => addressCollection; set => addressCollection = value; }

		/// <summary>
		/// Looks up the width entry whose range holds the code and copies its three values into the
		/// output, which needs room for at least three.
		/// </summary>
		internal void ConnectEditor(int firstWindow, double[] variableMap)
		{
			if (this.addressCollection == null)
			{
				Array.Copy(this.childVariable, variableMap, 3);
				return;
			}
			var flag = false;
			var left = 0;
			// Entries are flat triples of start, end and width, sorted by start and
			// non-overlapping; 9 values give triples 0 to 2, so right starts at 2.
			var right = (this.addressCollection.Length) / 3 - 1;
			while (left <= right)
			{
				// Shift binds looser than addition, so this halves the sum: left 0 and right 5
				// give index 2.
				var index = left + right >> 1;
				if (firstWindow < this.addressCollection[3 * index])
				{
					right = index - 1;
				}
				else if (firstWindow > this.addressCollection[3 * index + 1])
				{
					left = index + 1;
				}
				else
				{
					Array.Copy(this.addressCollection, 3 * index, variableMap, 0, 3);
					flag = true;
					break;
				}
			}
			// A code in a gap between ranges, or any code when the table is empty, gets the
			// fallback triple.
			if (!flag)
			{
				Array.Copy(this.childVariable, variableMap, 3);
			}
		}

		/// <summary>
		/// Same range search as ConnectEditor over the same table, with the same fallback.
		/// </summary>
		internal void ChangeForm(int firstWindow, double[] variableMap)
		{
			if (this.addressCollection == null)
			{
				Array.Copy(this.childVariable, variableMap, 3);
				return;
			}
			var flag = false;
			var left = 0;
			var right = (this.addressCollection.Length) / 3 - 1;
			while (left <= right)
			{
				var index = left + right >> 1;
				if (firstWindow < this.addressCollection[3 * index])
				{
					right = index - 1;
				}
				else if (firstWindow > this.addressCollection[3 * index + 1])
				{
					left = index + 1;
				}
				else
				{
					Array.Copy(this.addressCollection, 3 * index, variableMap, 0, 3);
					flag = true;
					break;
				}
			}
			if(!flag)
			{
				Array.Copy(this.childVariable, variableMap, 3);
			}
		}

		/// <summary>
		/// Without loaded font data the code is returned as given.
		/// </summary>
		internal Int32 EnableQueue(int firstWindow)
		{
			if (this.propStoreHeader.ConnectDatabase != null)
			{
				if (this.managerDisposed != null)
				{
					// The code is passed through both mappings in turn, each taking the previous
					// result.
					firstWindow = this.managerDisposed.RegisterOptions(firstWindow);
					firstWindow = this.propStoreHeader.ConnectDatabase.GlyphIndexOfCode(firstWindow);
				}
				// A table lookup happens only for an index in bounds; otherwise the mapped code is
				// returned unchanged.
				if (this.currentManager != null && firstWindow < this.currentManager.Length && firstWindow >= 0)
				{
					return this.currentManager[firstWindow];
				}
				return firstWindow;
			}
			return firstWindow;
		}
	}
}
