/*
 * Mirrors a 16-byte native exception_ptr, copying through CopyExceptionPtr on assignment and
 * releasing through DestroyExceptionPtr in its destructor.
 */
namespace std
{
	[System.Runtime.CompilerServices.NativeCppClass]
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 16)]
	internal struct exception_ptr
	{
		private long _ptr;

		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void op_Assign(exception_ptr* destination, exception_ptr* source)
		{
			// A null destination is skipped; the source pointer is passed on unchecked.
			if (destination != null)
			{
				Module1.CopyExceptionPtr(destination, source);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		public static unsafe void DestructorC(exception_ptr* target)
		{
			Module1.DestroyExceptionPtr(target);
		}
	}
}
