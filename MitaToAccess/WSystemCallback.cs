/*
 * Supplies an ISystemCallback whose Notify answers every code and parameter pair with 0, alongside
 * the usual dispose pattern where Dispose() calls Dispose(true) and then suppresses finalization.
 */
using System;
using System.Runtime.InteropServices;
using MitaTo;
namespace MitaToAccess {

	internal class WSystemCallback : ISystemCallback, IDisposable
	{
		public WSystemCallback()
		{
		}

		public override int Notify(uint p_ulCode, ulong p_ullParam1, ulong p_ullParam2)
		{
			return 0;
		}

		#region IDisposable
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		/// <summary>
		/// Not virtual, so subclasses extend cleanup only through Dispose(bool).
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
