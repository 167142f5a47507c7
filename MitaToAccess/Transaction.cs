/*
 * Holds two static values, Store set to 1 and Load set to 2, assigned once by the static
 * constructor.
 */
using System;

namespace MitaToAccess
{
	public class Transaction
	{
		public static nint Store;

		public static nint Load;

		public Transaction()
		{
		}

		static Transaction()
		{
			Store = 1;
			Load = 2;
		}
	}
}
