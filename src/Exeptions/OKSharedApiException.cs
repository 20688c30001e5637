/*
 * Exception type carrying only a message, which goes to the base Exception.
 */
using System;

namespace OKShared.Exeptions
{
    public class OKSharedApiException : Exception
    {
        public OKSharedApiException(string message) : base(message) { }
    }
}
