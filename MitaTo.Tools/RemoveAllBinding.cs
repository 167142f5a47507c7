/*
 * Removes every binding of one Type in a single call on the connection's configuration. This
 * differs from Remove-Binding, which builds one endpoint to remove. The result code goes to
 * CmdletHelper.Failed and nothing is output.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Takes only a connection and a type.
    /// </summary>
    [Cmdlet(VerbsCommon.Remove, "AllBinding")]
    [OutputType(typeof(void))]
    public class RemoveAllBinding : PSCmdlet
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
        /// Type is mandatory and must fit in a ushort.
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
        /// Makes one call per pipeline input and sends Type unchanged.
        /// </summary>
        protected override void ProcessRecord()
        {
            CmdletHelper.Failed(this, pConnection.pConfiguration.RemoveAllBinding(usType), "RemoveAllBinding");
        }
        #endregion
    }
}
