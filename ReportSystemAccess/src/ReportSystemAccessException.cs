/*
 * Defines an exception type whose constructors pass any message and inner exception straight to
 * the base Exception.
 */
using System;

namespace ReportSystemAccess
{
    public class ReportSystemAccessException : Exception
    {
        public ReportSystemAccessException() { }
        public ReportSystemAccessException(string message) : base(message) { }
        /// <summary>
        /// Wrapping keeps the underlying failure available as InnerException.
        /// </summary>
        public ReportSystemAccessException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
