/*
 * Wraps a native slim reader/writer lock whose address is supplied by internal code, offering
 * exclusive and shared enter, exit and try-enter. Each method passes the stored pointer straight
 * to the Windows SRW routines, then calls GC.KeepAlive so this object stays reachable until the
 * native call returns. The Try methods return true when the native call reports a nonzero byte,
 * meaning the lock was taken. Each successful enter must be paired with an exit of the same kind.
 */
using System;

namespace MitaToAccess
{
	public class WLock
	{
		private nint m_pLockPtr;

		internal WLock(nint p_pLockPtr)
		{
			this.m_pLockPtr = p_pLockPtr;
		}

		public unsafe void EnterWriteLock()
		{
			Module1.AcquireSRWLockExclusive((_RTL_SRWLOCK*)m_pLockPtr);
			GC.KeepAlive(this);
		}

		public unsafe void ExitWriteLock()
		{
			Module1.ReleaseSRWLockExclusive((_RTL_SRWLOCK*)m_pLockPtr);
			GC.KeepAlive(this);
		}

		public unsafe void EnterReadLock()
		{
			Module1.AcquireSRWLockShared((_RTL_SRWLOCK*)m_pLockPtr);
			GC.KeepAlive(this);
		}

		public unsafe void ExitReadLock()
		{
			Module1.ReleaseSRWLockShared((_RTL_SRWLOCK*)m_pLockPtr);
			GC.KeepAlive(this);
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool TryEnterWriteLock()
		{
			bool result = Module1.TryAcquireSRWLockExclusive((_RTL_SRWLOCK*)m_pLockPtr) != 0;
			GC.KeepAlive(this);
			return result;
		}

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool TryEnterReadLock()
		{
			bool result = Module1.TryAcquireSRWLockShared((_RTL_SRWLOCK*)m_pLockPtr) != 0;
			GC.KeepAlive(this);
			return result;
		}
	}
}
