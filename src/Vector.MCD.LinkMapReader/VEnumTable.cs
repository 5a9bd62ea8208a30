/*
 * Concrete enum table that keeps its name in a field and serves its pair list from mPairs; Cleanup
 * runs only when disposing is true.
 */
using Vector.MCD.LinkMapReader;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Vector.MCD.LinkMapReader
{
	internal class VEnumTable : IEnumTable, IDisposable
	{
		private List<IEnumTablePair> mPairs;

		private string mName;

		private void Cleanup()
		{
		}

		public override string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		public override List<IEnumTablePair> EnumTablePairs
		{
			get
			{
				return mPairs;
			}
			// An assigned value is discarded, so EnumTablePairs keeps returning mPairs.
			set
			{
			}
		}

		public static VEnumTable CreateTable()
		{
			return new VEnumTable();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Cleanup();
			}
		}

		/// <summary>
		/// Disposes managed state, then tells the GC to skip finalization of this instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			global::System.GC.SuppressFinalize(this);
		}
	}
}
