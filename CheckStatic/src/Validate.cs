/*
 * Checks whether a string exactly matches the inner text of any child of an XML node, walking the
 * children in order and returning at the first match; any exception during the scan is rethrown
 * wrapped, with the input in its message.
 */
using System;
using System.Xml;

namespace CheckStatic
{
    public class Validate
    {
        public bool DoCheck(string data, XmlNode paramNode)
        {
            try
            {
                // Null or empty data, or a node without children, gives false with no scan.
                if (paramNode.HasChildNodes
                    && !String.IsNullOrEmpty(data))
                {
                    XmlNode subNode = paramNode.FirstChild;
                    do
                    {
                        string paramValue = subNode.InnerText;
                        // The comparison is ordinal and case-sensitive, so surrounding whitespace
                        // in the inner text prevents a match.
                        if (data == paramValue)
                        {
                            return true;
                        }
                        subNode = subNode.NextSibling;

                    } while (subNode != null);
                }
            }
            catch (Exception e)
            {
                throw new Exception("CheckStatic Exception. data=" + data + ".", e);
            }

            return false;
        }
    }
}
