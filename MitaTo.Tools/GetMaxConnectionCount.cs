/*
 * Reads the maximum connection count for one Type from the connection's configuration. When
 * CmdletHelper.Failed reports success it writes the count as a single uint; on failure nothing is
 * written.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Output type is declared as void.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "MaxConnectionCount")]
    [OutputType(typeof(void))]
    public class GetMaxConnectionCount : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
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
        /// Type must be bound and fit in a ushort.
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
            // Filled by the out argument and read only on the success branch below.
            uint ulMaxConnectionCount;
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetMaxConnectionCount(usType, out ulMaxConnectionCount), "GetMaxConnectionCount"))
            {
                // Written as one plain value, not wrapped in properties the way Get-ThreadCounts
                // wraps its result, so the caller receives the number itself.
                WriteObject(ulMaxConnectionCount);
            }
        }
        #endregion
    }
}
