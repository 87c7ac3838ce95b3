// Reads a GPS receiver with TAlroTec: dotnet run --project example -- COM3 [SECONDS]
// The setting COM3 (an environment variable) names the device that the port stands for.
using System;
using System.Linq;
using System.Threading;
using AlroTec;
using Borland.Delphi;
using Borland.Vcl.Units;

// The IDE's part, once: the package registers its component on the palette.
AlroTec.Units.AlroTec.Register();
foreach (var Page in Classes.RegisteredComponents)
    Console.WriteLine($"Palette page \"{Page.Key}\": {string.Join(", ", Page.Value.Select(TObjectHelper.ClassName))}");

var Gps = new TAlroTec(null);
Gps.Port = args.Length > 0 ? args[0] : "COM1";
var Disconnected = new ManualResetEventSlim();
Gps.OnConnect += (Sender, Port) => Console.WriteLine($"Connected to {Port}");
Gps.OnPosition2DChange += (Sender, Latitude, Longitude) => Console.WriteLine($"Position {Latitude:F6} {Longitude:F6}");
Gps.OnSpeedChange += (Sender, Speed) => Console.WriteLine($"Speed {Speed:F1} km/h");
Gps.OnSatellitesReceive += Sender => Console.WriteLine($"{Gps.GetSatellites().Count} satellites in view");
Gps.OnDisconnect += (Sender, Port) =>
{
    Console.WriteLine($"Disconnected from {Port}");
    Disconnected.Set();
};

Gps.Open();
Thread.Sleep(TimeSpan.FromSeconds(args.Length > 1 ? double.Parse(args[1]) : 3));
bool Connected = Gps.ConnectedTo != TCommPort.spNone;
Gps.Close();
if (Connected)
    Disconnected.Wait(TimeSpan.FromSeconds(2));
else
    Console.WriteLine($"{Gps.Port} could not be opened");
