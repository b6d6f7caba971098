// Stands in for the completion event args of the company's generated SOAP client (Service1) for its
// Oracle-backed web service: Result rethrows the call's error, wrapped in TargetInvocationException.
using System;
using System.ComponentModel;

namespace SydeRio.OracleLiveConnection;

public abstract class CompletedEventArgs<T> : AsyncCompletedEventArgs
{
    private readonly T result;

    /// <summary>
    /// Cancelled is always false and UserState always null here, while the generated proxy's args
    /// carry the call's cancel flag and the user state passed to its XAsync overload.
    /// </summary>
    protected CompletedEventArgs(T result, Exception error) : base(error, false, null)
    {
        this.result = result;
    }

    public T Result
    {
        get
        {
            RaiseExceptionIfNecessary();
            return result;
        }
    }
}

public class ForgotPasswordCompletedEventArgs : CompletedEventArgs<ForgotPasswordDetails>
{
    internal ForgotPasswordCompletedEventArgs(ForgotPasswordDetails result, Exception error) : base(result, error) { }
}

public class ForgotPasswordValidationCompletedEventArgs : CompletedEventArgs<ValidateResetCode>
{
    internal ForgotPasswordValidationCompletedEventArgs(ValidateResetCode result, Exception error) : base(result, error) { }
}

public class PasswordResetCompletedEventArgs : CompletedEventArgs<PasswordChange>
{
    internal PasswordResetCompletedEventArgs(PasswordChange result, Exception error) : base(result, error) { }
}

public class validationCompletedEventArgs : CompletedEventArgs<OTPValidation>
{
    internal validationCompletedEventArgs(OTPValidation result, Exception error) : base(result, error) { }
}

public class getcalllogstatusCompletedEventArgs : CompletedEventArgs<CallLogDetails>
{
    internal getcalllogstatusCompletedEventArgs(CallLogDetails result, Exception error) : base(result, error) { }
}

public class opencallmisCompletedEventArgs : CompletedEventArgs<OpenCalls>
{
    internal opencallmisCompletedEventArgs(OpenCalls result, Exception error) : base(result, error) { }
}

public class getHistoryCompletedEventArgs : CompletedEventArgs<PartHistory>
{
    internal getHistoryCompletedEventArgs(PartHistory result, Exception error) : base(result, error) { }
}

public class getPendingTasksCompletedEventArgs : CompletedEventArgs<PendingTasks>
{
    internal getPendingTasksCompletedEventArgs(PendingTasks result, Exception error) : base(result, error) { }
}

public class getuserserialnumbersCompletedEventArgs : CompletedEventArgs<FetchSerialNumbers>
{
    internal getuserserialnumbersCompletedEventArgs(FetchSerialNumbers result, Exception error) : base(result, error) { }
}

public class getprinterdtlsCompletedEventArgs : CompletedEventArgs<FetchPrinterDetails>
{
    internal getprinterdtlsCompletedEventArgs(FetchPrinterDetails result, Exception error) : base(result, error) { }
}

public class sendnewcustaddrCompletedEventArgs : CompletedEventArgs<AddressChange>
{
    internal sendnewcustaddrCompletedEventArgs(AddressChange result, Exception error) : base(result, error) { }
}

public class LogaCallCompletedEventArgs : CompletedEventArgs<LogCall>
{
    internal LogaCallCompletedEventArgs(LogCall result, Exception error) : base(result, error) { }
}

public class sendspareorderCompletedEventArgs : CompletedEventArgs<SendSpareDetails>
{
    internal sendspareorderCompletedEventArgs(SendSpareDetails result, Exception error) : base(result, error) { }
}

public class LoginCompletedEventArgs : CompletedEventArgs<LoginDetails>
{
    internal LoginCompletedEventArgs(LoginDetails result, Exception error) : base(result, error) { }
}

public class getsparesCompletedEventArgs : CompletedEventArgs<FetchSpares>
{
    internal getsparesCompletedEventArgs(FetchSpares result, Exception error) : base(result, error) { }
}
