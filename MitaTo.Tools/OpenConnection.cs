/*
 * Creates a Connection wrapper, connects it to a server and writes it to the pipeline, where the
 * other cmdlets take it as their Connection parameter. The wrapper holds the native connection
 * from MitaTo.Connection.Create plus the configuration and control objects that API.Connect
 * returns through out parameters. If the connect fails, the wrapper is disposed and nothing is
 * written.
 */
using System.Management.Automation;

namespace MitaTo.Tools
{
    [Cmdlet(VerbsCommon.Open, "Connection")]
    [OutputType(typeof(Connection))]
    public class OpenConnection : PSCmdlet
    {
        #region 参数域
        /// <summary>
        /// None of the three parameters is mandatory; unbound ones stay null or 0 and are passed to
        /// API.Connect that way.
        /// </summary>
        private string strServerAddress;
        private ushort usServerPort;
        private string strServerName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Takes the first unnamed argument as well as pipeline input.
        /// </summary>
        [Parameter(Position = 0, ValueFromPipeline = true)]
        public string ServerAddress
        {
            get { return strServerAddress; }
            set { strServerAddress = value; }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public ushort ServerPort
        {
            get { return usServerPort; }
            set { usServerPort = value; }
        }

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true)]
        public string ServerName
        {
            get { return strServerName; }
            set { strServerName = value; }
        }
        #endregion

        #region 处理
        protected override void ProcessRecord()
        {
            Connection pResult = new Connection();
            pResult.pConnection = MitaTo.Connection.Create();
            stcConnectionOptions pOptions = new stcConnectionOptions();
            // Only the server account name is set on the options; the other fields keep their
            // defaults.
            pOptions.strServerAccountName = strServerName;
            int hr = API.Connect(pResult.pConnection, strServerAddress, usServerPort, pOptions, out pResult.pConfiguration, out pResult.pControl);
            if (CmdletHelper.Failed(this, hr, "Connect"))
            {
                pResult.Dispose();
                return;
            }
            WriteObject(pResult);
        }
        #endregion
    }
}
