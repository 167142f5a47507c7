/*
 * Fetches the security descriptor string for one Type from the connection's configuration. When
 * CmdletHelper.Failed reports success it writes the string as one object; a failed call writes
 * nothing.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Declared output type is void.
    /// </summary>
    [OutputType(typeof(void))]
    [Cmdlet(VerbsCommon.Get, "Security")]
    public class GetSecurity : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills the pConfiguration read below.
        /// </summary>
        private Connection pConnection;
        private ushort usType;
        #endregion

        #region 参数属性
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        /// <summary>
        /// Type is mandatory with no range check beyond ushort.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Type
        {
            get { return usType; }
            set { usType = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            string strSecurityDescriptor;
            // The out string is written only after Failed returns false. It is not checked for
            // null or empty here.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetSecurity(usType, out strSecurityDescriptor), "GetSecurity"))
            {
                WriteObject(strSecurityDescriptor);
            }
        }
        #endregion
    }
}
