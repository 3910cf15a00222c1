using calretia;
using PhoneStub;

// stubs/phone [server, default http://127.0.0.1:5080]; commands on standard input, see Phone.Do.
var phone = new Phone(args.FirstOrDefault() ?? "http://127.0.0.1:5080");
phone.Run(() => new App());
Console.Write(phone.Screen());
string command;
while ((command = Console.ReadLine()) != null)
{
    try
    {
        phone.Run(() => phone.Do(command));
    }
    catch (Exception e)
    {
        Console.WriteLine($"! {e.Message}");
    }
    Console.Write(phone.Screen());
}
