using System;

namespace Talrotro.OfficeTools.Function.Metadata
{
    /// <summary>
    /// Represents a value that a function's option does not take.
    /// </summary>
    public class FunctionMetadataException : Exception
    {
        public FunctionMetadataException(string message)
            : base(message)
        { }
    }
}
