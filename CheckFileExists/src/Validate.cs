/*
 * Reports whether a file exists at the path passed as data; paramNode is never read.
 */
using System;
using System.Xml;
using System.IO;

namespace CheckFileExists
{
	public class Validate
	{

		public bool DoCheck(string data, XmlNode paramNode) {

			string chkValue = "";
			try {
				if (File.Exists(data)) {
					return true;
				}
			}
			catch (Exception e) {
				// Rethrows any failure with the path in the message and the original exception as
				// inner.
				throw new Exception("CheckFileExists Exception. data=" + data + ", chkValue=" + chkValue + ".", e);
			}
			return false;
		}
	}
}
