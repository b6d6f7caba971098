// Stand-in for the phone: launches SydeRio's MainLauncher activity on the Android stand-in, prints
// the screen, and reads the user's commands from standard input.
using System;
using System.Globalization;
using Android.App;

Host.Launch(typeof(SydeRio.Division).Assembly);
Console.Write(Host.Screen());
string line;
while (!Host.Ended && (line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    var command = words.Length > 0 ? words[0] : "";
    var target = words.Length > 1 ? words[1] : "";
    var rest = words.Length > 2 ? words[2] : "";
    try
    {
        switch (command)
        {
            case "tap": Host.Tap(line.Trim().Substring(4)); break;
            case "type": Host.Type(target, rest); break;
            case "pick": Host.Pick(target, int.Parse(rest)); break;
            case "date": Host.Date(DateTime.ParseExact(target, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
            case "back": Host.Back(); break;
            case "quit": return;
            default:
                Console.WriteLine("Commands: tap V | type V text | pick V n | date yyyy-mm-dd | back | quit");
                Console.WriteLine("V is a view's number or id name; tap also takes a dialog button's text.");
                continue;
        }
    }
    catch (Exception e) when (e is ArgumentException or FormatException)
    {
        Console.WriteLine(e.Message);
        continue;
    }
    catch (InvalidOperationException e)
    {
        Console.WriteLine(e.Message);
        Console.WriteLine(e.InnerException);
        return;
    }
    Console.Write(Host.Screen());
}
