/*
 * Calls DefaultConfigSecurity on the configuration object of each Connection received, by argument
 * or pipeline, and passes the result code to CmdletHelper.Failed under that same name; nothing is
 * written to the output.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet("Default", "ConfigSecurity")]
    [OutputType(typeof(void))]
    public class DefaultConfigSecurity : PSCmdlet
    {
        #region 参数域
        private Connection pConnection;
        #endregion

        #region 参数属性
        [ValidateNotNullOrEmpty]
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public Connection Connection
        {
            get { return pConnection; }
            set { pConnection = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            // The bool that Failed returns is not needed, because nothing follows the call.
            CmdletHelper.Failed(this, pConnection.pConfiguration.DefaultConfigSecurity(), "DefaultConfigSecurity");
        }
        #endregion
    }
}
