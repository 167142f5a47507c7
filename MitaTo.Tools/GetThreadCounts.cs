/*
 * Reads the communication and worker thread counts for one Type from a Connection's configuration.
 * It writes them as a single object with two properties, and only when CmdletHelper.Failed does
 * not report the call as failed.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Get, "ThreadCounts")]
    [OutputType(typeof(void))]
    public class GetThreadCounts : PSCmdlet
    {
        #region 参数域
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
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            uint ulCommunicationThreadCount;
            uint ulWorkerThreadCount;
            // The counts come back through out parameters and are read only when the call is not
            // reported as failed.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.GetThreadCounts(usType, out ulCommunicationThreadCount, out ulWorkerThreadCount), "GetThreadCounts"))
            {
                // Named as Set-ThreadCounts' parameters, so the result pipes into it by property name.
                PSObject pCounts = new PSObject();
                pCounts.Properties.Add(new PSNoteProperty("CommunicationThreadCount", ulCommunicationThreadCount));
                pCounts.Properties.Add(new PSNoteProperty("WorkerThreadCount", ulWorkerThreadCount));
                WriteObject(pCounts);
            }
        }
        #endregion
    }
}
