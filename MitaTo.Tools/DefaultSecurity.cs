/*
 * Passes the bound Type to the DefaultSecurity call on the connection's configuration and reports
 * the result code through CmdletHelper.Failed. Nothing is written to the pipeline.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Uses a custom verb; takes a connection and a type.
    /// </summary>
    [OutputType(typeof(void))]
    [Cmdlet("Default", "Security")]
    public class DefaultSecurity : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// Must come from Open-Connection, whose Connect call fills the pConfiguration read in
        /// ProcessRecord.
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
        /// <summary>
        /// Makes one DefaultSecurity call per pipeline input. With no pipeline input it runs once
        /// for the bound arguments.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.DefaultSecurity(usType), "DefaultSecurity");
        }
        #endregion
    }
}
