// Stand-in for the web page that holds the Silverlight plug-in: it starts MelmeVex's App, then plays
// the user with commands read from standard input, one a line:
//   click NAME, press KEY (down and up), hold KEY, release KEY, wait MS, show.
// --enableHtmlAccess=false turns the page's HTML bridge off.
using System;
using System.Globalization;
using System.Windows.Input;
using System.Windows.Interop;

Plugin.LoadPage(!Array.Exists(args, arg => arg == "--enableHtmlAccess=false"));
Plugin.Start(new MelmeVex.App());

string line;
while ((line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    string command = words.Length > 0 ? words[0] : "", argument = words.Length > 1 ? words[1] : "";
    Key key;
    double milliseconds;
    if (command == "show") {
        Console.Write(Plugin.Describe());
    } else if (command == "click") {
        if (!Plugin.Click(argument)) Console.Error.WriteLine("no button named " + argument);
    } else if (command == "wait" && double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out milliseconds)) {
        Plugin.Wait(milliseconds);
    } else if ((command == "press" || command == "hold" || command == "release") && Enum.TryParse(argument, true, out key)) {
        if (command != "release") Plugin.KeyDown(key);
        if (command != "hold") Plugin.KeyUp(key);
    } else if (command != "") {
        Console.Error.WriteLine("unknown command: " + line);
    }
}
