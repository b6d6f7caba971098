// Stands in for the result types of the company's Oracle-backed SOAP web service, as its generated
// client (Service1) exposed them.
using System.Data;

namespace SydeRio.OracleLiveConnection;

public class ForgotPasswordDetails
{
    public string status { get; set; }
    public string userid { get; set; }
}

public class ValidateResetCode
{
    public string status { get; set; }
    public string userid { get; set; }
    public string currentpass { get; set; }
}

public class PasswordChange
{
    public string status { get; set; }
}

public class OTPValidation
{
    public string status { get; set; }
}

public class CallLogDetails
{
    public DataSet res { get; set; }
}

public class OpenCalls
{
    public DataSet calldetails { get; set; }
    public string status { get; set; }
}

public class PartHistory
{
    public DataSet hist { get; set; }
}

public class PendingTasks
{
    public DataSet ptask { get; set; }
}

public class FetchSerialNumbers
{
    public DataSet serialnumber { get; set; }
}

public class FetchPrinterDetails
{
    public DataSet prntrdtls { get; set; }
}

public class AddressChange
{
    public string status { get; set; }
    public string req { get; set; }
}

public class LogCall
{
    public string pstat { get; set; }
    public string outmsg { get; set; }
}

public class SendSpareDetails
{
    public string status { get; set; }
    public string disp_status { get; set; }
}

public class LoginDetails
{
    public string status { get; set; }
    public string userid { get; set; }
    public string mobno { get; set; }
    public string userprofile { get; set; }
    public string category { get; set; }
}

public class FetchSpares
{
    public DataSet spares { get; set; }
}
