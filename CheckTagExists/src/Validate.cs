/*
 * Answers every check request with true, whatever data string and parameter node are passed.
 */
using System;
using System.Xml;

namespace CheckTagExists
{
    public class Validate
    {
        public bool DoCheck(string data, XmlNode paramNode)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                // Keeps the caught exception as the inner exception, so its stack trace stays
                // available.
                throw new Exception("CheckTagExists Exception. data=" + data + ".", ex);
            }

        }
    }

   }
