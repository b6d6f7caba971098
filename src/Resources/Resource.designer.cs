// Resource ids of the SydeRio app, in the shape of Xamarin's generated Resource.designer.cs.
// Kept by hand because Xamarin's build, which writes this file with aapt, is not available.
// To add a resource, append a constant with the next value in its class.

namespace SydeRio
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Icon = 0x7f020000;
            public const int transparent = 0x7f020001;
        }
        public partial class Layout
        {
            public const int divisionlayout = 0x7f030000;
            public const int Frgtpassword_layout = 0x7f030001;
            public const int ForgotReset_layout = 0x7f030002;
            public const int VerifyOTP = 0x7f030003;
            public const int CallLogStatus = 0x7f030004;
            public const int callmis = 0x7f030005;
            public const int HistoryLayout = 0x7f030006;
            public const int PendingTasks = 0x7f030007;
            public const int RaisePart = 0x7f030008;
            public const int logcall = 0x7f030009;
            public const int listview_item_message = 0x7f03000a;
            public const int search_completion_item_layout = 0x7f03000b;
            public const int LoginPage = 0x7f03000c;
            public const int Registration = 0x7f03000d;
            public const int ASPReg = 0x7f03000e;
            public const int HomePage = 0x7f03000f;
            public const int TotalPending = 0x7f030010;
            public const int TaskDetails = 0x7f030011;
            public const int SpareSent = 0x7f030012;
            public const int ChangePassword = 0x7f030013;
        }
        public partial class Id
        {
            public const int customerbtn = 0x7f080000;
            public const int empbtn = 0x7f080001;
            public const int frgtuserID = 0x7f080002;
            public const int gobtn = 0x7f080003;
            public const int havecode = 0x7f080004;
            public const int resetusrnmevw = 0x7f080005;
            public const int frgtrestuserID = 0x7f080006;
            public const int resetcode = 0x7f080007;
            public const int gorstbtn = 0x7f080008;
            public const int resentcode = 0x7f080009;
            public const int frgtresetpasslayout = 0x7f08000a;
            public const int newpassrst = 0x7f08000b;
            public const int cnfmpassrst = 0x7f08000c;
            public const int submitpassrstbtn = 0x7f08000d;
            public const int OTPtxt = 0x7f08000e;
            public const int Confirmotpbtn = 0x7f08000f;
            public const int flyOutContainer = 0x7f080010;
            public const int layouthome = 0x7f080011;
            public const int layoutlogout = 0x7f080012;
            public const int layoutchangepassword = 0x7f080013;
            public const int rectangle = 0x7f080014;
            public const int fromtxt = 0x7f080015;
            public const int totxt = 0x7f080016;
            public const int submitbtn = 0x7f080017;
            public const int resulttable = 0x7f080018;
            public const int menuButton = 0x7f080019;
            public const int Selcat = 0x7f08001a;
            public const int opencallsvw = 0x7f08001b;
            public const int cfcallvw = 0x7f08001c;
            public const int in1dayvw = 0x7f08001d;
            public const int in2daysvw = 0x7f08001e;
            public const int more2daysvw = 0x7f08001f;
            public const int totcallsvw = 0x7f080020;
            public const int History_flyout_container = 0x7f080021;
            public const int Flyoutcontent_Profile_layouthome = 0x7f080022;
            public const int Flyoutcontent_Profile_layoutlogout = 0x7f080023;
            public const int Flyoutcontent_Profile_password = 0x7f080024;
            public const int History_Profile_img = 0x7f080025;
            public const int supportbtn = 0x7f080026;
            public const int itemhistoryheader = 0x7f080027;
            public const int tableitemhistory = 0x7f080028;
            public const int menu = 0x7f080029;
            public const int imgProfile = 0x7f08002a;
            public const int Table = 0x7f08002b;
            public const int spare_details = 0x7f08002c;
            public const int additem = 0x7f08002d;
            public const int tftext = 0x7f08002e;
            public const int spare_cart = 0x7f08002f;
            public const int submit_spare = 0x7f080030;
            public const int flyOutContainer_logcall = 0x7f080031;
            public const int layouthome_footerlogcall = 0x7f080032;
            public const int layoutlogout_footerlogcall = 0x7f080033;
            public const int layoutchangepswrd_footerlogcall = 0x7f080034;
            public const int hamburgermenu_logcall = 0x7f080035;
            public const int srlnmbredt = 0x7f080036;
            public const int sbmtbtn = 0x7f080037;
            public const int prntrnmbrtxt = 0x7f080038;
            public const int prntrnmbredt = 0x7f080039;
            public const int statustxt = 0x7f08003a;
            public const int settldttetxt = 0x7f08003b;
            public const int isaddresstxt = 0x7f08003c;
            public const int yesnobtntr = 0x7f08003d;
            public const int yesbtn = 0x7f08003e;
            public const int nobtn = 0x7f08003f;
            public const int address1txt = 0x7f080040;
            public const int address1edt = 0x7f080041;
            public const int address2txt = 0x7f080042;
            public const int address2edt = 0x7f080043;
            public const int address3txt = 0x7f080044;
            public const int address3edt = 0x7f080045;
            public const int citytxt = 0x7f080046;
            public const int cityedt = 0x7f080047;
            public const int statetxt = 0x7f080048;
            public const int stateedt = 0x7f080049;
            public const int pincodetxt = 0x7f08004a;
            public const int pincodeedt = 0x7f08004b;
            public const int submitnewcdadrbtn = 0x7f08004c;
            public const int probtypetxt = 0x7f08004d;
            public const int probtypetr = 0x7f08004e;
            public const int tonerbtn = 0x7f08004f;
            public const int pmbtn = 0x7f080050;
            public const int tonertxt = 0x7f080051;
            public const int tonerspnnr = 0x7f080052;
            public const int errortxt = 0x7f080053;
            public const int errortxt1 = 0x7f080054;
            public const int pagecounttxt = 0x7f080055;
            public const int pagecountedt = 0x7f080056;
            public const int mntnprblmtxt = 0x7f080057;
            public const int mntnprblmedt = 0x7f080058;
            public const int summarytxt = 0x7f080059;
            public const int summaryedt = 0x7f08005a;
            public const int contactpersonedt = 0x7f08005b;
            public const int usermobiletxt = 0x7f08005c;
            public const int usermobileedt = 0x7f08005d;
            public const int useremailtxt = 0x7f08005e;
            public const int useremailedt = 0x7f08005f;
            public const int pagecountbtn = 0x7f080060;
            public const int message = 0x7f080061;
            public const int resSug = 0x7f080062;
            public const int username = 0x7f080063;
            public const int password = 0x7f080064;
            public const int loginbtn = 0x7f080065;
            public const int forgotpass = 0x7f080066;
            public const int contractidedt = 0x7f080067;
            public const int regcityedt = 0x7f080068;
            public const int useridedt = 0x7f080069;
            public const int regnextbtn = 0x7f08006a;
            public const int mobnoedt = 0x7f08006b;
            public const int aspnextbtn = 0x7f08006c;
            public const int logcallbtn = 0x7f08006d;
            public const int calllogstatusbtn = 0x7f08006e;
            public const int callmisbtn = 0x7f08006f;
            public const int pendingtasksbtn = 0x7f080070;
            public const int categoryspnnr = 0x7f080071;
            public const int engineeridedt = 0x7f080072;
            public const int showbtn = 0x7f080073;
            public const int tasknovw = 0x7f080074;
            public const int historybtn = 0x7f080075;
            public const int raisepartbtn = 0x7f080076;
            public const int resultvw = 0x7f080077;
            public const int currentpassedt = 0x7f080078;
            public const int newpassedt = 0x7f080079;
            public const int cnfmpassedt = 0x7f08007a;
            public const int changepassbtn = 0x7f08007b;
        }
    }
}
