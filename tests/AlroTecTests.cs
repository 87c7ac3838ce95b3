/*
 * Tests for TAlroTec that feed it NMEA sentences through FeedGPSReceiver and check what it raises:
 * change events, satellite events, arrival and receive events. They also cover its sentence
 * filter, checksum switch, log file, port-name parsing and palette registration. The local Fed
 * helper feeds an existing instance, so one component can carry state from one batch of sentences
 * to the next. The last two tests open a port for real: Receiver runs a Python script that serves
 * a sample file on a pseudo-terminal, and the tests wait with timeouts for events that arrive
 * while the port is read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AlroTec;
using Borland.Delphi;
using Borland.Vcl.Units;
using QuaviTec;
using Xunit;

namespace Tests
{
    public class AlroTecTests
    {
        /// <summary>
        /// Appends CR LF to each sentence, as a receiver ends them, and returns the same instance
        /// so it can be used inside an assert.
        /// </summary>
        private static TAlroTec Fed(TAlroTec Gps, params string[] Sentences)
        {
            foreach (string Sentence in Sentences)
                Gps.FeedGPSReceiver(Sentence + "\r\n");
            return Gps;
        }

        [Fact]
        public void Change_events_fire_in_fixed_order_and_only_on_change()
        {
            List<string> Events = new List<string>();
            // Builds a fresh component whose seven change handlers all log into the shared Events
            // list, so the order across different handlers shows in one sequence.
            TAlroTec Watched()
            {
                TAlroTec Gps = new TAlroTec(null);
                Gps.OnPosition2DChange += (S, Lat, Lon) => Events.Add($"2D {Lat:F4} {Lon:F4}");
                Gps.OnPosition3DChange += (S, Lat, Lon, Alt) => Events.Add($"3D {Alt}");
                Gps.OnLatitudeChange += (S, D, M, Sec, Dir) => Events.Add($"Lat {D} {M} {Dir}");
                Gps.OnLongitudeChange += (S, D, M, Sec, Dir) => Events.Add($"Lon {D} {M} {Dir}");
                Gps.OnAltitudeChange += (S, V) => Events.Add($"Alt {V}");
                Gps.OnSpeedChange += (S, V) => Events.Add($"Speed {V:F2}");
                Gps.OnHeadingChange += (S, V) => Events.Add($"Heading {V}");
                return Gps;
            }

            TAlroTec Gps = Watched();
            // The second identical GGA adds nothing, because events fire only on a change.
            // 4807.038 N gives 48 + 7.038/60 = 48.1173, and 01131.000 E gives 11.5167, reported
            // negative because east is negative here.
            Fed(Gps, QuaviTecTests.GGA, QuaviTecTests.GGA);
            Assert.Equal(new[] { "2D 48.1173 -11.5167", "3D 545.4", "Lat 48 7 cpNorth", "Lon 11 31 cpEast", "Alt 545.4" }, Events);

            Events.Clear();
            // The RMC brings only a new speed and heading, and the GGA only a new altitude, so the
            // position events stay silent. The speed of 10.0 knots is reported in km/h: 10 × 100 /
            // 53.97 = 18.53, the factor that Unit_conversions checks.
            Fed(Gps, "$GPRMC,123520,A,4807.038,N,01131.000,E,010.0,090.0,230394,003.1,W*64",
                "$GPGGA,123521,4807.038,N,01131.000,E,1,08,0.9,600.0,M,46.9,M,,*4A");
            Assert.Equal(new[] { "Speed 18.53", "Heading 90", "3D 600", "Alt 600" }, Events);

            // A hemisphere change at 0 degrees 0 minutes 0 seconds is no change of position.
            Events.Clear();
            // Uses a fresh component, still at zero, rather than Gps, which by now holds 48° N.
            Fed(Watched(), "$GPGGA,000000,0000.000,S,00000.000,E,1,08,0.9,0.0,M,46.9,M,,*55");
            Assert.Empty(Events);
        }

        [Fact]
        public void Satellite_events_fire_for_each_satellite_and_after_the_last_message_of_a_cycle()
        {
            List<string> Events = new List<string>();
            TAlroTec Gps = new TAlroTec(null);
            // One event fires per satellite in the order received, then one summary event once the
            // last GSV message of the cycle is read; by then GetSatellites holds all seven.
            Gps.OnSatelliteReceive += (S, Sat) => Events.Add(Sat.PseudoRandomCode.ToString());
            Gps.OnSatellitesReceive += S => Events.Add($"all {Gps.GetSatellites().Count}");
            // Take(2) relies on the sample's first two GSV lines forming one complete cycle.
            Fed(Gps, File.ReadLines(Receiver.Sample).Where(L => L.StartsWith("$GPGSV")).Take(2).ToArray());
            Assert.Equal(new[] { "4", "5", "9", "12", "24", "29", "31", "all 7" }, Events);
        }

        [Fact]
        public void Arrival_is_raised_by_AAM_and_by_RMB()
        {
            List<(string, double)> Arrivals = new List<(string, double)>();
            TAlroTec Gps = new TAlroTec(null);
            Gps.OnArrival += (S, Waypoint, Radius) => Arrivals.Add((Waypoint, Radius));
            // The first RMB has arrival status V and raises nothing. The second, with status A,
            // raises arrival for its destination 004 with radius 0.0, since RMB has no radius
            // field. AAM passes its own 0.10 and its waypoint name.
            Fed(Gps, "$GPAAM,A,A,0.10,N,WPTNME*32", "$GPRMB,A,0.66,L,003,004,4917.24,N,12309.57,W,001.3,052.5,000.5,V*20",
                "$GPRMB,A,0.10,R,003,004,4917.24,N,12309.57,W,000.1,052.5,000.5,A*2B");
            Assert.Equal(new[] { ("WPTNME", 0.1), ("004", 0.0) }, Arrivals);
        }

        [Fact]
        public void Filter_checksum_switch_and_OnReceive()
        {
            int Received = 0;
            TAlroTec Gps = new TAlroTec(null);
            Gps.OnReceive += S => Received++;
            // From here on only RMC sentences are decoded.
            Gps.Commands = TNMEACommands.GPRMC;
            Fed(Gps, QuaviTecTests.GGA, "garbage");
            // OnReceive fires for both the filtered GGA and the garbage line, so it counts every
            // fed line, decoded or not, while the latitude stays 0.
            Assert.Equal((0, 2), (Gps.GetLatitudeDegree(), Received));
            Fed(Gps, QuaviTecTests.RMC);
            Assert.Equal(48, Gps.GetLatitudeDegree());

            // Once a checksum is no longer required, the GGA below, which has no asterisk part, is
            // decoded; the filter is switched to GGA so the sentence is not skipped.
            Gps.ForceCheckSum = false;
            Gps.Commands = TNMEACommands.GPGGA;
            Fed(Gps, "$GPGGA,123520,3352.500,S,15112.600,W,2,09,1.0,12.0,M,,M,,");
            Assert.Equal(33, Gps.GetLatitudeDegree());
        }

        [Fact]
        public void NMEALog_appends_each_accepted_sentence_to_NMEA_log_beside_the_executable()
        {
            // The log path is fixed beside the test binary, so the file is deleted first; a file
            // left from an earlier run would break the line count.
            string Log = Path.Combine(AppContext.BaseDirectory, "NMEA.log");
            File.Delete(Log);
            TAlroTec Gps = new TAlroTec(null);
            Fed(Gps, QuaviTecTests.GGA);
            // Logging is off by default, so no file is created.
            Assert.False(File.Exists(Log));
            Gps.NMEALog = true;
            // Of the three sentences fed after logging is turned on, the one with the wrong
            // checksum is dropped. That leaves two lines, each ending in a space followed by the
            // sentence.
            Fed(Gps, QuaviTecTests.GGA, QuaviTecTests.GGA.Replace("*47", "*00"), QuaviTecTests.RMC);
            string[] Lines = File.ReadAllLines(Log);
            Assert.Equal(2, Lines.Length);
            Assert.EndsWith(" " + QuaviTecTests.GGA, Lines[0]);
            Assert.EndsWith(" " + QuaviTecTests.RMC, Lines[1]);
        }

        [Fact]
        public void StringToCommPort_follows_the_ordinal_rule()
        {
            TAlroTec Gps = new TAlroTec(null);
            // Names from COM1 to COM50 map to their member with case ignored, so com12 gives
            // spCOM12.
            Assert.Equal((TCommPort.spCOM3, TCommPort.spCOM50, TCommPort.spCOM12), (Gps.StringToCommPort("COM3"), Gps.StringToCommPort("COM50"), Gps.StringToCommPort("com12")));
            // An out-of-range number, another prefix, a missing number, empty text or trailing
            // characters each give spNone.
            Assert.All(new[] { "COM0", "COM51", "LPT1", "COM", "", "COM3x" }, P => Assert.Equal(TCommPort.spNone, Gps.StringToCommPort(P)));
        }

        [Fact]
        public void Register_puts_TAlroTec_on_the_palette_creatable_from_its_class_reference()
        {
            // Registration goes into the static Classes.RegisteredComponents, which lives for the
            // whole test run; Assert.Single still holds because RegisterComponents skips a class
            // already on the page.
            AlroTec.Units.AlroTec.Register();
            MetaClass ClassRef = Assert.Single(Classes.RegisteredComponents["Pelnotix Soft"]);
            Assert.Equal("TAlroTec", TObjectHelper.ClassName(ClassRef));
            // The class reference must be able to create a TAlroTec with no owner.
            Assert.IsType<TAlroTec>(ClassRef.Create(null));
        }

        [Fact]
        public void Open_reads_the_receiver_then_Close_disconnects()
        {
            using Receiver Device = new Receiver("/tmp/alrotec-tests-COM7");
            List<string> Events = new List<string>();
            ManualResetEventSlim Satellites = new ManualResetEventSlim(), Disconnected = new ManualResetEventSlim();
            // The receiver serves at /tmp/alrotec-tests-COM7, and the test relies on Port COM7
            // reaching that path.
            TAlroTec Gps = new TAlroTec(null) { Port = "COM7", BaudRate = TBaudRate.br009600, StopBits = TStopBits.sb2Bits };
            Gps.OnConnect += (S, Port) => Events.Add($"connect {Port}");
            int SatelliteCount = 0;
            // Cycles keep arriving while the test runs, so only the count from the first cycle is
            // kept.
            Gps.OnSatellitesReceive += S =>
            {
                if (!Satellites.IsSet)
                    SatelliteCount = Gps.GetSatellites().Count;
                Satellites.Set();
            };
            Gps.OnDisconnect += (S, Port) =>
            {
                Events.Add($"disconnect {Port}");
                Disconnected.Set();
            };

            // Open returns before any data arrives; the waits below bound how long the test waits
            // for the first cycle and for the disconnect.
            Gps.Open();
            Assert.True(Satellites.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal((TCommPort.spCOM7, 48), (Gps.ConnectedTo, Gps.GetLatitudeDegree()));
            Assert.Equal(7, SatelliteCount);
            // A pseudo-terminal keeps 8 data bits and no parity whatever is set; the rest shows.
            string Settings = Device.Stty();
            // The settings read back show 9600 baud, two stop bits, and a line that is neither
            // canonical nor echoing.
            Assert.All(new[] { "speed 9600 baud", " cstopb", " -icanon", " -echo " }, S => Assert.Contains(S, Settings));

            // Close raises OnDisconnect with the port that was connected and resets ConnectedTo to
            // spNone.
            Gps.Close();
            Assert.True(Disconnected.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "connect spCOM7", "disconnect spCOM7" }, Events);
            Assert.Equal(TCommPort.spNone, Gps.ConnectedTo);
        }

        [Fact]
        public void A_port_that_cannot_be_opened_raises_no_event()
        {
            int Events = 0;
            // No receiver serves COM8, so opening it fails.
            TAlroTec Gps = new TAlroTec(null) { Port = "COM8" };
            Gps.OnConnect += (S, Port) => Events++;
            Gps.OnDisconnect += (S, Port) => Events++;
            Gps.Open();
            // The sleeps give any event raised while reading time to arrive before the events are
            // counted.
            Thread.Sleep(300);
            Gps.Close();
            Thread.Sleep(300);
            Assert.Equal((0, TCommPort.spNone), (Events, Gps.ConnectedTo));
        }
    }

    /// <summary>The receiver stand-in of stubs/receiver, serving its sample on a pseudo-terminal at Link.</summary>
    internal sealed class Receiver : IDisposable
    {
        internal static readonly string Stubs = FindStubs(AppContext.BaseDirectory);
        internal static readonly string Sample = Path.Combine(Stubs, "receiver", "sample.nmea");
        private readonly Process Process;
        private readonly string Link;

        /// <summary>
        /// Starts the script with the link path, the sample file and a numeric argument, then
        /// blocks until the script writes its first output line before returning.
        /// </summary>
        public Receiver(string Link)
        {
            this.Link = Link;
            Process = Process.Start(new ProcessStartInfo("python3", new[] { Path.Combine(Stubs, "receiver", "receiver.py"), Link, Sample, "0.02" })
                { RedirectStandardOutput = true });
            Process.StandardOutput.ReadLine();
        }

        public string Stty()
        {
            // Runs stty against the link and returns its full settings text, which the Open test
            // searches.
            Process Stty = Process.Start(new ProcessStartInfo("stty", new[] { "-F", Link, "-a" }) { RedirectStandardOutput = true });
            string Output = Stty.StandardOutput.ReadToEnd();
            Stty.WaitForExit();
            return Output;
        }

        public void Dispose()
        {
            // Kills the script, which otherwise keeps serving, and waits until it has exited.
            Process.Kill();
            Process.WaitForExit();
        }

        /// <summary>
        /// Climbs from the test binary's folder toward the root until it reaches a folder that
        /// holds a stubs directory.
        /// </summary>
        private static string FindStubs(string Folder) =>
            Directory.Exists(Path.Combine(Folder, "stubs")) ? Path.Combine(Folder, "stubs") : FindStubs(Path.GetDirectoryName(Folder.TrimEnd('/')));
    }
}
