using System;

namespace CDAXmlCheckLib
{
    /// <summary>
    /// XML チェック中の予期せぬ障害。原因の例外を InnerException に持つ。
    /// </summary>
    public class XmlCheckException : Exception
    {
        public XmlCheckException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
