// The phone stand-in's console: starts the app and takes a person's commands.
using Phone;

const string Help = "commands: tap NAME, answer BUTTON, back, sleep, resume, wait MS, show, quit";

PhoneApp.Start();
Console.Write(PhoneApp.Show());
Console.WriteLine(Help);
while (Handset.Crash == null && Console.ReadLine() is string line)
{
    var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    var argument = words.Length > 1 ? words[1] : "";
    try
    {
        switch (words[0])
        {
            case "tap": PhoneApp.Tap(argument); break;
            case "answer": Handset.Answer(argument); break;
            case "back": Handset.Back(); break;
            case "sleep": Handset.Sleep(); break;
            case "resume": Handset.Resume(); break;
            case "wait": PhoneApp.Wait(int.Parse(argument)); break;
            case "show": break;
            case "quit": Handset.Quit(); return;
            default: Console.WriteLine(Help); continue;
        }
    }
    catch (Exception e) when (e is ArgumentException or InvalidOperationException or FormatException)
    {
        Console.WriteLine(e.Message);
        continue;
    }
    Console.Write(PhoneApp.Show());
}
