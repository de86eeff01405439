/*
 * Static helpers for the result table that XmlCheck fills: turning escape text into line breaks,
 * exporting rows as CSV, and testing for error or warning rows by comparing ErrorType with the
 * localized resource strings.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using System.Data.SqlClient;
using System.Data;
using CDAXmlCheckLib.Properties;

namespace CDAXmlCheckLib
{
    public static class XmlCheckCommon
    {
        public static string ReplaceNewLine(string text)
        {
            if(text == null)
            {
                return null;
            }
            // Turns the literal two-character text \r and \n into real carriage returns and line
            // feeds. Null input stays null.
            return (text.Replace(@"\r", "\r")).Replace(@"\n", "\n");
        }

        public static string ResultDataTableToCSV(DataTable resultDataTable)
        {
            string csv = "";

            try
            {
                StringBuilder csvBuilder = new StringBuilder();

                foreach (DataRow row in resultDataTable.Rows)
                {
                    // Rows whose ErrorType is empty or not a string are skipped. No header line is
                    // written.
                    if (!string.IsNullOrEmpty(row["ErrorType"] as string))
                    {
                        // The fields are Line, Pos, then quoted XPath, Info and ErrorType, with
                        // each row ending in CRLF. A DBNull Line or Pos is written as an empty
                        // field.
                        csvBuilder.Append(row["Line"]).Append(",");
                        csvBuilder.Append(row["Pos"]).Append(",");
                        // A double quote inside a field is doubled, as CSV quoting needs.
                        csvBuilder.Append(@""""+ row["XPath"].ToString().Replace(@"""", @"""""") + @"""" ).Append(",");
                        csvBuilder.Append(@"""" + row["Info"].ToString().Replace(@"""", @"""""")  + @"""").Append(",");
                        csvBuilder.Append(@"""" + row["ErrorType"]  + @"""").Append("\r\n");
                    }
                }

                csv = csvBuilder.ToString();
            }
            catch (Exception e)
            {
                throw new Exception("ResultDataTableToCSV.", e);
            }

            return csv;
        }

        public static bool ExistsError(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                // The match is against the resource text for the current resource culture. A row
                // whose ErrorType is DBNull makes this cast throw.
                if((string)row["ErrorType"] == Resources.errorText)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool ExistsWarning(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                // Error rows count as well, so this is true when there is any error or warning.
                if ((string)row["ErrorType"] == Resources.errorText ||
                    (string)row["ErrorType"] == Resources.warningText)
                {
                    return true;
                }
            }
            return false;
        }


    }
}
