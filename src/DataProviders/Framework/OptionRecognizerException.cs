using System;

namespace Talrotro.Rtd.Framework
{
	/// <summary>
	/// Represents any exception related to the parsing optional arguments for RTD functions.
	/// </summary>
	public class OptionRecognizerException: Exception
	{
	   /// <summary>
	   /// Wraps the failure that stopped an option from being recognized; the cause is kept as the
	   /// inner exception.
	   /// </summary>
	   public OptionRecognizerException(string message, Exception innerException)
            : base(message, innerException)
        {}
	}
}
