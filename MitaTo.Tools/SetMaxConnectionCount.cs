/*
 * Sets the maximum connection count for one Type by passing both values to the connection's
 * configuration. The result code goes to CmdletHelper.Failed and nothing is output.
 * Get-MaxConnectionCount is the matching read and takes the same Type.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// All three parameters are mandatory.
    /// </summary>
    [Cmdlet(VerbsCommon.Set, "MaxConnectionCount")]
    [OutputType(typeof(void))]
    public class SetMaxConnectionCount : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills pConfiguration.
        /// </summary>
        private Connection pConnection;
        private ushort usType;
        private uint ulMaxConnectionCount;
        #endregion

        #region 参数属性
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Type
        {
            get { return usType; }
            set { usType = value; }
        }
        /// <summary>
        /// Unsigned, so values run 0 to 4294967295 and negatives fail binding.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint MaxConnectionCount
        {
            get { return ulMaxConnectionCount; }
            set { ulMaxConnectionCount = value; }
        }
        #endregion

        #region 处理
        /// <summary>
        /// The count is sent unchanged, with no range check here. Any value from 0 up to 4294967295
        /// reaches the call.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetMaxConnectionCount(usType, ulMaxConnectionCount), "SetMaxConnectionCount");
        }
        #endregion
    }
}
