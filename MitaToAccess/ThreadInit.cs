/*
 * Forwards per-thread setup and teardown to MitaTo.ThreadInit without adding any logic of its own.
 */
namespace MitaToAccess
{
	public class ThreadInit
	{
		public static void InitializeThread()
		{
			MitaTo.ThreadInit.InitializeThread();
		}

		public static void UninitializeThread()
		{
			MitaTo.ThreadInit.UninitializeThread();
		}
	}
}
