/*
 * Sets the communication and worker thread counts for one Type on a Connection's configuration. It
 * passes all three values straight through, reports the result code through CmdletHelper.Failed,
 * and writes no output. The two count parameters take values by property name, so the object
 * written by Get-ThreadCounts can be piped in while Connection and Type are given by name.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Set, "ThreadCounts")]
    [OutputType(typeof(void))]
    public class SetThreadCounts : PSCmdlet
    {
        #region 参数域
        private Connection pConnection;
        private ushort usType;
        private uint ulCommunicationThreadCount;
        private uint ulWorkerThreadCount;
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
        /// Type is not positional, so it must be named or come from the Type property of a pipeline
        /// object.
        /// </summary>
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort Type
        {
            get { return usType; }
            set { usType = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint CommunicationThreadCount
        {
            get { return ulCommunicationThreadCount; }
            set { ulCommunicationThreadCount = value; }
        }

        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public uint WorkerThreadCount
        {
            get { return ulWorkerThreadCount; }
            set { ulWorkerThreadCount = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            // The counts are passed without any range check; limits on them are left to the
            // configuration call.
            CmdletHelper.Failed(this, pConnection.pConfiguration.SetThreadCounts(usType, ulCommunicationThreadCount, ulWorkerThreadCount), "SetThreadCounts");
        }
        #endregion
    }
}
