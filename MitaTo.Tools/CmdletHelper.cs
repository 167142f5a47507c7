using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    internal static class CmdletHelper
    {
        /// <summary>
        /// Bit of ulFlags that marks a domain or a storage enabled.
        /// </summary>
        internal const uint ulFlagEnabled = 1;

        /// <summary>
        /// Writes a PowerShell error that names the operation and its HRESULT when the HRESULT
        /// fails; true means it failed.
        /// </summary>
        internal static bool Failed(Cmdlet p_pCmdlet, int p_hr, string p_strOperation)
        {
            if (p_hr >= 0)
            {
                return false;
            }
            string strMessage = String.Format("{0} failed with HRESULT 0x{1:X8}", p_strOperation, p_hr);
            Exception pException = new InvalidOperationException(strMessage);
            pException.HResult = p_hr;
            p_pCmdlet.WriteError(new ErrorRecord(pException, p_strOperation, ErrorCategory.InvalidOperation, null));
            return true;
        }
    }
}
