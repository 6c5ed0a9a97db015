// Stands in for the phone's touch screen: a console loop that maps typed lines to the Phone and prints
// the screen after each, once the answers they wait for have come.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace AndroidHost
{
    public static class Program
    {
        private const string Help = @"commands:
  type NAME TEXT       types TEXT into the edit box NAME (its id, or e.g. EditText2)
  tap NAME|TEXT        taps a view by name or by its text (a list row by its text)
  pick LIST N          taps row N (from 0) of a list (list, list2, ...)
  menu [TITLE]         shows the options menu, or chooses its item TITLE
  up                   the action bar's up button
  dialog ok|cancel|item N|date YYYY-MM-DD|time HH:MM   answers the open dialog
  longpress LAT LON    long press on the map
  speak TEXT | speakerror TEXT   answers the speech recogniser
  back                 the back button
  open ACTIVITY        opens an activity by class name, as a launcher would
  wait [SECONDS]       lets the app run (default 10 s)
  screen | help | quit";

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            // The phone's language setting: the app is Russian.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("ru-RU");
            using (var phone = new Phone(typeof(Taxi.Mobile.Droid.SplashScreen).Assembly))
            {
                phone.Launch();
                phone.Settle();
                Console.WriteLine(phone.Screen());
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    if (Console.IsInputRedirected)
                        Console.WriteLine("> " + line);
                    if (line == "quit")
                        break;
                    try
                    {
                        var shown = Run(phone, line);
                        if (shown != null)
                        {
                            Console.WriteLine(shown);
                            continue;
                        }
                        phone.Settle();
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("! " + e.Message);
                    }
                    Console.WriteLine(phone.Screen());
                }
            }
            return 0;
        }

        /// <summary>Runs one command; returns text to show instead of the screen (help, menu), else null.</summary>
        private static string Run(Phone phone, string line)
        {
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            var rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            var arg = words.Length > 1 ? rest.Substring(rest.IndexOf(' ') + 1).Trim() : "";
            switch (words[0])
            {
                case "type":
                    phone.Type(words[1], words.Length > 2 ? arg : "");
                    return null;
                case "tap":
                    phone.Tap(rest);
                    return null;
                case "pick":
                    phone.PickItem(words[1], int.Parse(words[2]));
                    return null;
                case "menu":
                    if (words.Length == 1)
                        return "menu: " + string.Join(" | ", phone.Menu());
                    phone.ChooseMenu(rest);
                    return null;
                case "up":
                    phone.Up();
                    return null;
                case "dialog":
                    Answer(phone, words[1], arg);
                    return null;
                case "longpress":
                    phone.LongPressMap(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                    return null;
                case "speak":
                    phone.Speak(rest);
                    return null;
                case "speakerror":
                    phone.SpeechError(rest);
                    return null;
                case "back":
                    phone.Back();
                    return null;
                case "open":
                    phone.Open(rest);
                    return null;
                case "wait":
                    phone.WaitFor(() => false, words.Length > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 10);
                    return null;
                case "screen":
                    return phone.Screen();
                default:
                    return Help;
            }
        }

        private static void Answer(Phone phone, string how, string value)
        {
            switch (how)
            {
                case "ok":
                    phone.PressOk();
                    break;
                case "cancel":
                    phone.Back();
                    break;
                case "item":
                    phone.ChooseItem(int.Parse(value));
                    break;
                case "date":
                    phone.PickDate(DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case "time":
                    var time = value.Split(':').Select(int.Parse).ToArray();
                    phone.PickTime(time[0], time[1]);
                    break;
                default:
                    throw new ArgumentException("dialog ok|cancel|item N|date YYYY-MM-DD|time HH:MM");
            }
        }
    }
}
