/*
 * Checks a string against regular expressions stored as the inner text of an XML node's children,
 * returning true as soon as one pattern's match spans the whole string.
 */
using System;
using System.Xml;

namespace CheckRegular
{
    public class Validate
    {
        public bool DoCheck(string data, XmlNode paramNode)
        {
            try
            {
                // With no child patterns or a null or empty string, no pattern is tried and the
                // result is false.
                if (paramNode.HasChildNodes && !string.IsNullOrEmpty(data))
                {
                    XmlNode current = paramNode.FirstChild;
                    do
                    {
                        // 最小限の取りうる文字だけ格納しているため、最終的なデータと結果比較すれば
                        // 全文一致検査と同等
                        string innerText = current.InnerText;
                        if (System.Text.RegularExpressions.Regex.IsMatch(data, innerText))
                        {
                            // Only the leftmost match is compared: for "12a", the pattern "[0-9]+"
                            // yields "12", which differs from the data, so the next sibling is
                            // tried.
                            string result = System.Text.RegularExpressions.Regex.Match(data, innerText).Result("$&");
                            if (data == result) { return true; }
                        }
                        current = current.NextSibling;
                    }
                    while (current != null);
                }
            }
            catch (Exception ex)
            {
                // An invalid pattern or any other failure is rethrown with the data in the message
                // and the original exception inside.
                throw new Exception("CheckRegular Exception. data=" + data + ".", ex);
            }
            return false;
        }
    }
}
