// Stand-in for the FullSerializer library: fsResult, the outcome of a parse or (de)serialization, with messages.
using System;
using System.Collections.Generic;

namespace DRATEREX.Deploy.FullSerializer
{
    public struct fsResult
    {
        private bool _success;
        private List<string> _messages;

        public static readonly fsResult Success = new fsResult { _success = true };

        public static fsResult Fail(string warning)
        {
            return new fsResult { _success = false, _messages = new List<string> { warning } };
        }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            var merged = new fsResult { _success = a._success && b._success };
            if (a._messages != null || b._messages != null)
            {
                merged._messages = new List<string>();
                if (a._messages != null) merged._messages.AddRange(a._messages);
                if (b._messages != null) merged._messages.AddRange(b._messages);
            }
            return merged;
        }

        public bool Failed { get { return !_success; } }
        public bool Succeeded { get { return _success; } }
        public bool HasWarnings { get { return _messages != null && _messages.Count > 0; } }

        public IEnumerable<string> RawMessages
        {
            get { return _messages ?? (IEnumerable<string>)new string[0]; }
        }

        public string FormattedMessages
        {
            get { return string.Join(",\n", RawMessages); }
        }

        public fsResult AssertSuccess()
        {
            if (Failed) throw AsException;
            return this;
        }

        public Exception AsException
        {
            get { return new Exception("fsResult: " + FormattedMessages); }
        }

        public override string ToString()
        {
            return (_success ? "Success" : "Failure") + (HasWarnings ? ": " + FormattedMessages : string.Empty);
        }
    }
}
