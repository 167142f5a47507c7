/*
 * Loads and unloads a mixed native module and holds the native and CRT imports that the wrappers
 * in this namespace call. A load-failure message lives in a GCHandle slot at the start of a
 * LanguageSupport block. Each loading step overwrites that message before it runs. If a step
 * throws, LoadNativeModule wraps the error with the current message and undoes the load through
 * HandleUnloadFailure. OnProcessUnload runs the same undo path once per startup. Static fields
 * pinned with FixedAddressValueType hold the progress, unload and fiber state these paths share,
 * and the _initatexit methods set up 32-entry exit lists whose pointers are stored encoded.
 */
using System;
using MitaToAccess;

internal partial class Module1
{
	/// <summary>
	/// Set to 1 by the first OnProcessUnload that passes its startupState check.
	/// Interlocked.Exchange lets only one caller through until ResetUnloadSignal sets it back to 0.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int unloadSignaled;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress initProgress;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress exitProgress;

	/// <summary>
	/// OnProcessUnload does nothing while this is 0, so ResetStartupState turns the unload path
	/// off.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int startupState;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static bool unloadPending;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress unloadProgress;

	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static CrtImplementationDetails.Progress shutdownProgress;

	/// <summary>
	/// End of the app-domain exit list. It holds the same encoded value as the begin pointer when
	/// set up, so the list starts empty.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// When nonzero, GetFiberValue reads this as a GCHandle IntPtr. SetFiberValue clears it before
	/// handing on a new value.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static void* fiberValue;

	/// <summary>
	/// Nesting count raised by EnsureFiberValue and lowered by DecrementFiberDepth.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static int fiberDepth;

	/// <summary>
	/// Capacity in entries, not bytes: 32 eight-byte pointers fill the 256 bytes that
	/// _initatexit_app_domain allocates.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the exit list, stored as returned by EncodePointer, so it must go through
	/// DecodePointer before being followed.
	/// </summary>
	[System.Runtime.CompilerServices.FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Reverses EncodePointer. The exit-list pointers set up by the _initatexit methods can only be
	/// followed after this call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[System.Security.SecurityCritical]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	[System.Runtime.InteropServices.DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[System.Security.SecurityCritical]
	[System.Security.SuppressUnmanagedCodeSecurity]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void DestroyExceptionPtr(std.exception_ptr* p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial std.exception_ptr* CopyExceptionPtr(std.exception_ptr* p0, std.exception_ptr* p1);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial int ResolveNameIndex(StringHolderAlt* p0, char* p1);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial StringHolderAlt* FindNameEntry(StringHolderAlt* p0, char* p1);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void LockDomain(_MitaToAccess.WDomain* p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void UnlockDomain(_MitaToAccess.WDomain* p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void FinalizeDomain(_MitaToAccess.WDomain* p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial _MitaToAccess.WDomain* CreateDomainCopy(_MitaToAccess.WDomain* p0);

	/// <summary>
	/// Takes the object size as its second argument; ReleaseDomainObject passes 152.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void delete(void* p0, ulong p1);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void* AllocateMemory(ulong p0);

	/// <summary>
	/// Returns a nonzero byte when the lock was taken without waiting, and WLock turns that byte
	/// into a bool.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte TryAcquireSRWLockShared(_RTL_SRWLOCK* p0);

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte TryAcquireSRWLockExclusive(_RTL_SRWLOCK* p0);

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseSRWLockShared(_RTL_SRWLOCK* p0);

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AcquireSRWLockShared(_RTL_SRWLOCK* p0);

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ReleaseSRWLockExclusive(_RTL_SRWLOCK* p0);

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AcquireSRWLockExclusive(_RTL_SRWLOCK* p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial _MitaTo.stcObjectClassList* GetObjectClassList(uint p0, uint* p1);

	/// <summary>
	/// Bound to the CRT free entry point, so it releases blocks obtained from the malloc import
	/// below.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("api-ms-win-crt-heap-l1-1-0", EntryPoint = "free", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void FreeMemory(void* p0);

	[System.Runtime.InteropServices.DllImport("api-ms-win-crt-heap-l1-1-0", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* malloc(ulong p0);

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static partial void* _getFiberPtrId();

	[System.Runtime.InteropServices.DllImport("api-ms-win-crt-runtime-l1-1-0", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[System.Runtime.InteropServices.DllImport("ntdll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[System.Runtime.InteropServices.DllImport("api-ms-win-crt-runtime-l1-1-0", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static extern void abort();

	[System.Security.SuppressUnmanagedCodeSecurity]
	internal static partial void __security_init_cookie();

	[System.Runtime.InteropServices.DllImport("vcruntime140.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, SetLastError = true)]
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Placement form: allocates nothing and ignores size, returning _Where so the object is built
	/// in memory the caller already owns.
	/// </summary>
	internal unsafe static void* AllocatePlacement(ulong size, void* _Where, CppImplementationDetails.__clr_placement_new_t placement)
	{
		return _Where;
	}

	internal unsafe static void* ReleaseDomainObject(_MitaToAccess.WDomain* h, uint flags)
	{
		// The domain is finalized before any free, so finalization never runs on released memory.
		Module1.FinalizeDomain(h);
		// Bit 0 of flags decides whether the 152-byte block is also freed. With flags 0 only
		// finalization happens; with flags 1 both happen.
		if ((flags & 1u) != 0)
		{
			Module1.delete(h, 152uL);
		}
		// h is returned in both cases, so after a call with bit 0 set the returned pointer must
		// not be dereferenced.
		return h;
	}

	internal static int CompareObjectsById(WObject p_Left, WObject p_Right)
	{
		// SortObjectById passes this as its Comparison, so WObject.Compare alone decides the sort
		// order.
		return p_Left.Compare(p_Right);
	}

	internal static int HRESULT_FROM_WIN32(uint x)
	{
		int result;
		// Zero and values with the top bit set (negative as int) pass through unchanged. Any other
		// value keeps its low 16 bits, OR'd with 0x80070000. Example: 5 becomes 0x80070005, and
		// 0x12345 keeps only 0x2345, giving 0x80072345.
		if ((int)x <= 0)
		{
			result = (int)x;
		}
		else
		{
			result = (int)((x & 65535u) | 2147942400u);
		}
		return result;
	}

	internal static uint AlignOffset(uint ulValue, uint ulAlign)
	{
		// Clears the bits below ulAlign, which rounds ulValue down to a multiple of ulAlign when
		// ulAlign is a power of two. Example: ulValue 13 with ulAlign 8 gives a mask of
		// 0xFFFFFFF8, and 13 & mask is 8. With ulAlign 0 the mask is 0, so the result is 0.
		return (uint)(-(int)ulAlign) & ulValue;
	}

	internal static void ThrowNestedModuleLoadFailure(Exception innerException, Exception nestedException)
	{
		// Always throws, pairing the exception that stopped the load with the one raised while
		// cleaning up after it.
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadFailure(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadFailure(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterUninitializeHandler(EventHandler handler)
	{
		// Adds the handler to a list owned by ModuleUninitializer; RegisterUnloadEvents uses this
		// to hook OnProcessUnload.
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		// Only reasons 0 and 1 report false; every other value returns true.
		switch (Module1.__scrt_native_dllmain_reason)
		{
			case 0u:
			case 1u:
				return false;
		}
		return true;
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static int KeepAliveSentinel(void* cookie)
	{
		// Ignores cookie and always returns 0.
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[System.Security.SecuritySafeCritical]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool NeedsNativeCleanup()
	{
		// The second alternative also requires native startup to be uninitialized, so once native
		// startup has begun only the first alternative can return true.
		return (hk() && !dq) || (hl() && !dw && Module1.__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool IsInitialized()
	{
		return dn;
	}

	internal static void ResetStartupState()
	{
		// With startupState at 0, OnProcessUnload skips all of its work.
		startupState = 0;
	}

	internal static void ResetUnloadSignal()
	{
		// Lets the Interlocked.Exchange in OnProcessUnload succeed once more.
		unloadSignaled = 0;
	}

	internal static void ResetUnloadPending()
	{
		unloadPending = false;
	}

	internal static void ResetUnloadProgress()
	{
		unloadProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetInitProgress()
	{
		initProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetShutdownProgress()
	{
		shutdownProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetExitProgress()
	{
		exitProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport* h)
	{
		// The message is set before the step runs. If the step throws, anything reading
		// GetLoadFailureMessage reports this text, as LoadNativeModule's handlers do.
		SetLoadFailureMessage((ExtraBlock*)h, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		ho();
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* h)
	{
		SetLoadFailureMessage((ExtraBlock*)h, "The C++ module failed to load during registration for the unload events.\n");
		// From here on, the uninitializer list calls OnProcessUnload, which acts at most once per
		// startup.
		RegisterUninitializeHandler(new EventHandler(OnProcessUnload));
	}

	[System.Security.SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	[System.Security.SecurityCritical]
	internal unsafe static int RunExitCallbacks(void* cookie)
	{
		// The exit callback always runs first. _cexit and the reset of native startup state follow
		// only when the guarding condition holds, and that condition is then cleared so a repeat
		// call skips them. cookie is ignored, and the result is always 0.
		_exit_callback();
		dq = false;
		if (dt)
		{
			_cexit();
			Module1.__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			dt = false;
		}
		dw = false;
		return 0;
	}

	[System.Runtime.ConstrainedExecution.PrePrepareMethod]
	[System.Security.SecurityCritical]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal static void OnProcessUnload(object sender, EventArgs e)
	{
		// Both conditions are needed. Nothing needs undoing before startup. The exchange returns
		// the old value, so only the first caller after a start sees 0 and proceeds, while
		// concurrent or later callers see 1.
		if (startupState != 0 && System.Threading.Interlocked.Exchange(ref unloadSignaled, 1) == 0)
		{
			// The decrement result is captured before the exit callback runs, and the final step
			// runs only for the call whose decrement reaches zero.
			bool flag = System.Threading.Interlocked.Decrement(ref dr) == 0;
			RunAppExitCallback();
			if (flag)
			{
				ig();
			}
		}
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal unsafe static void HandleUnloadFailure(CrtImplementationDetails.LanguageSupport* h, Exception innerException)
	{
		try
		{
			// Same undo sequence as OnProcessUnload, used when loading fails after
			// LoadNativeModule's increment has happened.
			bool flag = System.Threading.Interlocked.Decrement(ref dr) == 0;
			RunAppExitCallback();
			if (flag)
			{
				ig();
			}
		}
		catch (Exception nestedException)
		{
			// A failure during the undo is reported together with the original exception instead
			// of replacing it.
			ThrowNestedModuleLoadFailure(innerException, nestedException);
		}
		catch
		{
			// Catches throws that are not Exception objects. No nested exception object exists, so
			// null is passed.
			ThrowNestedModuleLoadFailure(innerException, null);
		}
	}

	[System.Security.SecurityCritical]
	internal unsafe static CrtImplementationDetails.LanguageSupport* CreateHandleSlot(CrtImplementationDetails.LanguageSupport* h)
	{
		// h must point to at least 8 writable bytes, where the new handle's IntPtr is stored.
		AllocHandleSlot((ExtraBlock*)h);
		return h;
	}

	[System.Security.SecurityCritical]
	internal unsafe static void DestroyHandleSlot(CrtImplementationDetails.LanguageSupport* h)
	{
		// Afterwards the slot holds 0, so reading or setting the message on h needs a fresh
		// CreateHandleSlot.
		FreeHandleSlot((ExtraBlock*)h);
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
	internal unsafe static void LoadNativeModule(CrtImplementationDetails.LanguageSupport* h)
	{
		bool flag = false;
		// Prepares constrained regions so the finally below runs to completion without being cut
		// short.
		System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetLoadFailureMessage((ExtraBlock*)h, "The C++ module failed to load.\n");
			System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				// The increment and flag = true sit together in a finally, so flag is true exactly
				// when the increment happened. The handlers therefore undo only a load that was
				// recorded.
				System.Threading.Interlocked.Increment(ref dr);
				flag = true;
			}
			// Any throw from this call reaches the handlers below with flag already true.
			ic(h);
		}
		catch (Exception ex)
		{
			if (flag)
			{
				HandleUnloadFailure(h, ex);
			}
			// The message read here comes from whichever step last called SetLoadFailureMessage,
			// so it names the step that failed. This call always throws.
			ThrowModuleLoadFailure(GetLoadFailureMessage((ExtraBlock*)h), ex);
		}
		catch
		{
			if (flag)
			{
				HandleUnloadFailure(h, null);
			}
			ThrowModuleLoadFailure(GetLoadFailureMessage((ExtraBlock*)h), null);
		}
	}

	[System.Security.SecuritySafeCritical]
	internal unsafe static string GetLoadFailureMessage(ExtraBlock* h)
	{
		// The first 8 bytes of the block hold a GCHandle IntPtr from AllocHandleSlot. Its target
		// is cast to string, so only strings may be stored in the slot.
		return (string)System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)h)).Target;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ExtraBlock* SetLoadFailureMessage(ExtraBlock* h, string t)
	{
		// GCHandle is a struct, but setting Target writes into the handle itself, so a later
		// FromIntPtr on the same slot sees the new string.
		System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)h));
		handle.Target = t;
		return h;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void FreeHandleSlot(ExtraBlock* h)
	{
		// Frees the handle, then zeroes the slot so it no longer holds the freed value.
		System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*(long*)h)).Free();
		*(long*)h = 0L;
	}

	[System.Security.SecuritySafeCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal unsafe static ExtraBlock* AllocHandleSlot(ExtraBlock* h)
	{
		// Allocates a normal handle with a null target. Until SetLoadFailureMessage stores text,
		// GetLoadFailureMessage returns null.
		System.IntPtr intPtr = System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(null));
		*(long*)h = (long)intPtr;
		return h;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static System.ValueType GetFiberValue()
	{
		// A null pointer means no value. Otherwise the result is a boxed GCHandle rebuilt from the
		// pointer, not the handle's target.
		if (fiberValue != null)
		{
			return System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(fiberValue));
		}
		return null;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static void SetFiberValue(object value)
	{
		fiberValue = null;
		iu(value);
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool HasFiberValue()
	{
		return iv() != null;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void EnsureFiberValue()
	{
		// The first entry creates the value and restarts the count at 0. Every entry, including
		// the first, then adds one, so two nested calls leave fiberDepth at 2.
		if (!HasFiberValue())
		{
			SetFiberValue(new object());
			fiberDepth = 0;
		}
		fiberDepth++;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void DecrementFiberDepth()
	{
		// Pairs with EnsureFiberValue. Only the call that brings the depth back to 0 runs the
		// final step, so at depth 2 the first call just decrements.
		fiberDepth--;
		if (fiberDepth == 0)
		{
			iw();
		}
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void EnterHandleLock()
	{
		// Monitor.Enter throws on a null object, so callers that cannot be sure the value exists
		// should use TryEnterHandleLock.
		System.Threading.Monitor.Enter(iv());
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void ExitHandleLock()
	{
		System.Threading.Monitor.Exit(iv());
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool TryEnterHandleLock()
	{
		// Locks only when the value exists. Call TryExitHandleLock only after a true result here,
		// because Monitor.Exit throws when the thread does not own the lock.
		if (HasFiberValue())
		{
			EnterHandleLock();
			return true;
		}
		return false;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool TryExitHandleLock()
	{
		if (HasFiberValue())
		{
			ExitHandleLock();
			return true;
		}
		return false;
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool EnsureFiberValueExists()
	{
		// EnsureFiberValue always raises the depth, so either result still needs a matching
		// ExitFiberScope.
		EnsureFiberValue();
		return HasFiberValue();
	}

	[System.Security.SecurityCritical]
	[System.Diagnostics.DebuggerStepThrough]
	internal static void ExitFiberScope()
	{
		DecrementFiberDepth();
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		// Returns 1 only when the fiber value is present. Unlike _initatexit_app_domain, a missing
		// value yields 0.
		if (EnsureFiberValueExists())
		{
			// 256 bytes hold 32 eight-byte entries, the count stored below. The pointer is kept
			// encoded, and both list pointers start equal, so the list is empty.
			fq = (delegate*<void>*)EncodePointer(System.Runtime.InteropServices.Marshal.AllocHGlobal(256).ToPointer());
			fu = fq;
			fr = 32uL;
			result = 1;
		}
		return result;
	}

	[System.Diagnostics.DebuggerStepThrough]
	internal static System.ModuleHandle GetThisModuleHandle()
	{
		// Uses the ThisModule type as an anchor to find the module that contains this code.
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		// The pointer's value is read as a metadata method token, truncated to 32 bits, resolved
		// in this module and turned into its native entry point.
		return (delegate*<void*>)GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer().ToPointer();
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.Security.SecurityCritical]
	internal unsafe static int _initatexit_app_domain()
	{
		// Returns 1 even when the fiber value is missing, in which case the list fields keep their
		// previous values.
		if (EnsureFiberValueExists())
		{
			// Same layout as _initatexit_m: 256 bytes for 32 pointer entries, stored encoded, with
			// end set equal to begin.
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(System.Runtime.InteropServices.Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}
}
