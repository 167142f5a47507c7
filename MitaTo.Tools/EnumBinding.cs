/*
 * Lists the bindings of one Type. The EnumBinding call on the connection's configuration fills an
 * stcBinding array, and the array is sent down the pipeline only when CmdletHelper.Failed reports
 * success.
 */
using System;
using System.Management.Automation;

namespace MitaTo.Tools
{
    /// <summary>
    /// Declared output type is void although the command enumerates.
    /// </summary>
    [OutputType(typeof(void))]
    [Cmdlet("Enum", "Binding")]
    public class EnumBinding : PSCmdlet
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
        /// Type must be bound; values outside the ushort range fail conversion.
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
            stcBinding[] apBinding;
            // As the callers use it, Failed returns true for a failed result, so a failed call
            // writes no objects.
            if (!CmdletHelper.Failed(this, pConnection.pConfiguration.EnumBinding(usType, out apBinding), "EnumBinding"))
            {
                // Passing true enumerates the array, so each stcBinding is emitted as its own
                // object, and an empty array emits nothing.
                WriteObject(apBinding, true);
            }
        }
        #endregion
    }
}
