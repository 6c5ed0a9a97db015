// Stands in for the phone's touch screen: a console loop that maps typed lines to the Phone and prints
// the screen after each, once the answers it waits for have come.
using System;
using System.Globalization;
using System.Text;

namespace AndroidHost
{
    public static class Program
    {
        private const string Help = @"commands:
  type NAME TEXT         types TEXT into the edit box NAME (its id, or e.g. EditText2)
  tap NAME|TEXT          taps a view by name or by its text (a list row by the start of its text)
  pick LIST N            taps row N (from 0) of a list (list, list2, ...)
  menu [TITLE]           shows the options menu, or chooses its item TITLE
  dialog ok|item N|date YYYY-MM-DD|time HH:MM   answers the open dialog
  longpress LAT LON      long press on the map
  speak TEXT | speakerror TEXT   answers the speech recogniser
  back | up              the back button, the action bar's up button
  open ACTIVITY          opens an activity by class name, as a launcher would
  wait [SECONDS]         lets the app run (10 s)
  screen | help | quit";

        public static void Main()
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
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0 || words[0].StartsWith("#"))
                        continue;
                    if (Console.IsInputRedirected)
                        Console.WriteLine("> " + line.Trim());
                    try
                    {
                        var shown = Run(phone, words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2].Trim() : "");
                        if (shown == null)
                            phone.Settle();
                        Console.WriteLine(shown ?? phone.Screen());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("! " + e.Message + "\n" + phone.Screen());
                    }
                }
            }
        }

        /// <summary>Runs one command; returns the text to show instead of the screen (help, menu), else null.</summary>
        private static string Run(Phone phone, string verb, string first, string rest)
        {
            var all = (first + " " + rest).Trim();
            switch (verb)
            {
                case "type": phone.Type(first, rest); break;
                case "tap": phone.Tap(all); break;
                case "pick": phone.PickItem(first, int.Parse(rest)); break;
                case "menu":
                    if (all.Length == 0)
                        return "menu: " + string.Join(" | ", phone.Menu());
                    phone.ChooseMenu(all);
                    break;
                case "dialog":
                    if (first == "ok")
                        phone.PressOk();
                    else if (first == "item")
                        phone.ChooseItem(int.Parse(rest));
                    else if (first == "date")
                        phone.PickDate(DateTime.ParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture));
                    else if (first == "time")
                        phone.PickTime(int.Parse(rest.Split(':')[0]), int.Parse(rest.Split(':')[1]));
                    else
                        return Help;
                    break;
                case "longpress": phone.LongPressMap(double.Parse(first, CultureInfo.InvariantCulture), double.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "speak": phone.Speak(all); break;
                case "speakerror": phone.SpeechError(all); break;
                case "back": phone.Back(); break;
                case "up": phone.Up(); break;
                case "open": phone.Open(all); break;
                case "wait": phone.WaitFor(() => false, all.Length > 0 ? double.Parse(all, CultureInfo.InvariantCulture) : 10); break;
                case "screen": return phone.Screen();
                default: return Help;
            }
            return null;
        }
    }
}
