using System.Management.Automation;

namespace MitaTo.Tools
{
    [OutputType(typeof(void))]
    [Cmdlet("Create", "Instance")]
    public class CreateInstance : PSCmdlet
    {
        #region 参数域
        private string strName;
        #endregion

        #region 参数属性
        /// <summary>
        /// Mandatory, so PowerShell prompts for Name when it is not bound; remaining unnamed
        /// arguments also bind here.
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
