namespace MitaToAccess
{
	public partial class WObject
	{
		/// <summary>
		/// Closes the native object once; later calls do nothing.
		/// </summary>
		private void mp()
		{
			if (m_pUObject != null)
			{
				m_pUObject.Close();
				m_pUObject = null;
			}
			m_pWObjectPtr = 0;
		}

		/// <summary>
		/// Compares by object id: 0 equal, 1 greater, -1 less.
		/// </summary>
		public int Compare(WObject p_pRight)
		{
			return m_pUObject.GetId().Compare(p_pRight.m_pUObject.GetId());
		}
	}
}
