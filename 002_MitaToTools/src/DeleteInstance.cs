using System.Management.Automation;

namespace MitaTo.Tools
{
    [OutputType(typeof(void))]
    [Cmdlet("Delete", "Instance")]
    public class DeleteInstance : PSCmdlet
    {
        #region 参数域
        private string strName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Mandatory; unnamed trailing arguments and pipeline input both bind to Name.
        /// </summary>
        [Parameter(Mandatory = true, ValueFromPipeline = true, ValueFromRemainingArguments = true)]
        public string Name
        {
            get { return strName; }
            set { strName = value; }
        }
        #endregion
    }
}
