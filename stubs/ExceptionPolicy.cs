// Stand-in for Enterprise Library's exception handling block, which is not served. It does what the
// console's "InterfaseExceptionPolicy" does: writes the exception to the trace and asks for a rethrow,
// so that the caller notifies the user.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            Trace.TraceError("{0}: {1}", policyName, exceptionToHandle);
            return true;
        }
    }
}
