/*
 * Exceptions whose messages are the #N/A texts shown for a failed real-time request. RtdException
 * carries the message and an optional inner exception. Each nested subclass fixes the message to
 * one of the constants, so choosing a type also chooses the text.
 */
using System;

namespace Talrotro.Rtd.Framework
{
    //
    // Base
    // 
    public class RtdException : Exception
    {
        public const string NaUnknownMsg = "#N/A Unknown";
        /// <summary>
        /// Also used as a data value: HistorySubscription takes it as its default null value, and
        /// the suspendible provider does not store a tick equal to it.
        /// </summary>
        public const string NaNotAvailableMsg = "#N/A N/A";
        public const string NaAuthorizationMsg = "#N/A Authorization";
        public const string NaConnectionMsg = "N/A Connection";
        public const string NaLimitMsg = "#N/A Limit";
        public const string NaTimeOutMsg = "#N/A Time Out";
        public const string NaRealTimeMsg = "#N/A Real Time";
        public const string NaInvalidSecurityMsg = "#N/A Invalid Security";
        public const string NaInvalidFieldMsg = "#N/A Invalid Field";
        public const string NaFieldNotApplicableMsg = "#N/A Field Not Applicable";
        public const string NaInvalidParameterMsg = "#N/A Invalid Parameter";
        public const string NaStartDateMsg = "#N/A Start Date";
        public const string NaEndDateMsg = "#N/A End Date";
        public const string NaSyntaxNotSupported = "#N/A Syntax Not Supported";
        public const string NaUnclassified = "#N/A Unclassified";

        /// <summary>
        /// Every subclass passes through here: msg becomes the exception's Message, and
        /// innerException may be null.
        /// </summary>
        public RtdException(string msg,  Exception innerException) : base(msg, innerException) { }

        //
        // N/A Unknown
        // 
        public class NaUnknown : RtdException { 
            public NaUnknown(Exception innerException) : base(NaUnknownMsg, innerException) { } 
        }

        //
        // N/A N/A
        //
        public class NotAvailable : RtdException { 
            /// <summary>
            /// Unlike the other subclasses, NotAvailable lets the caller pick the message; the
            /// parameterless form falls back to NaNotAvailableMsg.
            /// </summary>
            public NotAvailable(String message) : base(message, null) { }
            public NotAvailable() : this(NaNotAvailableMsg) { }
        }

        //
        // N/A Authorization
        //
        public class Authorization : RtdException { 
            public Authorization() : base(NaAuthorizationMsg, null) { } 
        }

        //
        // N/A Connection
        // 
        public class Connection : RtdException { 
            public Connection() : base(NaConnectionMsg, null) { } 
        }

        //
        // N/A Limit
        // 
        public class Limit : RtdException { 
            public Limit() : base(NaLimitMsg, null) { } 
        }

        //
        // N/A Time Out
        // 
        public class Timeout : RtdException { 
            public Timeout() : base(NaTimeOutMsg, null) { } 
        }

        //
        // N/A Real Time
        // 
        public class RealTime : RtdException { 
            public RealTime() : base(NaRealTimeMsg,  null) { } 
        }

        //
        // N/A Invalid Security
        // 
        public class InvalidSecurity : RtdException { 
            /// <summary>
            /// Thrown with a null inner exception by the subscription parsers when the security
            /// argument is absent.
            /// </summary>
            public InvalidSecurity(Exception innerException) : base(NaInvalidSecurityMsg, innerException) { } 
        }

        //
        // N/A Invalid Field
        // 
        public class InvalidField : RtdException { 
            public InvalidField(Exception innerException) : base(NaInvalidFieldMsg, innerException) { } 
        }

        //
        // N/A Field Not Applicable
        //
        public class FieldNotApplicable : RtdException { 
            public FieldNotApplicable() : base(NaFieldNotApplicableMsg, null) { } 
        }

        //
        // N/A Start Date
        // 
        public class StartDate : RtdException { 
            /// <summary>
            /// StartDate and EndDate are thrown by HistorySubscription when the third or fourth
            /// argument is missing.
            /// </summary>
            public StartDate(Exception innerException) : base(NaStartDateMsg, innerException) { } 
        }

        //
        // N/A End Date
        // 
        public class EndDate : RtdException { 
            public EndDate(Exception innerException) : base(NaEndDateMsg, innerException) { } 
        }

        //
        // N/A Invalid Parameter
        // 
        public class InvalidParameter : RtdException { 
            public InvalidParameter(Exception innerException) : base(NaInvalidParameterMsg, innerException) { } 
        }

        //
        // N/A Limit
        //
        public class Full : RtdException { 
            /// <summary>
            /// Full shares NaLimitMsg with Limit, so both show the same text and differ only by
            /// type and by Full carrying an inner exception.
            /// </summary>
            public Full(Exception innerException) : base(NaLimitMsg, innerException) { } 
        }

        //
        // N/A Syntax Not Supported
        //
        public class SyntaxNotSupported : RtdException { 
            public SyntaxNotSupported() : base(NaSyntaxNotSupported, null) { } 
        }
    }
}
