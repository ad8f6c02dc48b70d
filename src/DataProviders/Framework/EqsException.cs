/*
 * Two exception types for EQS failures, built on RtdException. Each fixes its message to an #N/A
 * text and keeps the causing exception as the inner exception.
 */
using System;

namespace Talrotro.Rtd.Framework
{
   public class EqsInvalidScreenNameException : RtdException
   {
      public const string NaInvalidScreenNameMsg = "#N/A Invalid screen name";

      public EqsInvalidScreenNameException(Exception innerException)
         : base(NaInvalidScreenNameMsg, innerException)
      { }
   }

   public class EqsBackendException : RtdException
   {
      public const string NaEqsBackendErrorMsg = "#N/A EQS backend error";

      public EqsBackendException(Exception innerException)
         : base(NaEqsBackendErrorMsg, innerException)
      { }
   }
}
