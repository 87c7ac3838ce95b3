/*
 * Tests for TQuaviTec's NMEA decoding, conversions and component behaviour. Each sentence test
 * feeds whole sentences through Fed and reads the results back with the Get methods; the expected
 * values are worked out by hand from the fields. Later tests cover checksum enforcement, sentences
 * split across feeds, UTC and local time under different TZ settings, the demo check against
 * Console and Forms.Application, and component names, ownership and free notification.
 * AlroTecTests shares the GGA and RMC constants. The assembly attribute below makes xunit run
 * every test one after another, because tests change the console, TZ, a log file and static
 * registries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using QuaviTec;
using Xunit;
using Math = System.Math;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class QuaviTecTests
    {
        /// <summary>
        /// Position 48°7.038' N and 11°31' E, fix 1, 8 satellites, HDOP 0.9, altitude 545.4 m,
        /// geoid height 46.9 m.
        /// </summary>
        internal const string GGA = "$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47";
        // NMEA 2.3, with the mode field after the variation's direction.
        internal const string RMC = "$GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W,A*07";

        /// <summary>
        /// Creates a new unowned component on each call and feeds it every sentence with CR LF
        /// appended; with no arguments it returns an untouched component.
        /// </summary>
        internal static TQuaviTec Fed(params string[] Sentences)
        {
            TQuaviTec Gps = new TQuaviTec(null);
            foreach (string Sentence in Sentences)
                Gps.FeedGPSReceiver(Sentence + "\r\n");
            return Gps;
        }

        [Fact]
        public void GGA_gives_position_fix_satellites_dop_altitude_and_geoid_height()
        {
            TQuaviTec Gps = Fed(GGA);
            // 4807.038 splits into 48 degrees and 7.038 minutes, and the fraction gives 0.038 × 60
            // = 2.28 seconds.
            Assert.Equal((48, 7, TCardinalPoint.cpNorth), (Gps.GetLatitudeDegree(), Gps.GetLatitudeMinute(), Gps.GetLatitudeDirection()));
            Assert.Equal(2.28, Gps.GetLatitudeSecond(), 9);
            Assert.Equal((11, 31, 0.0, TCardinalPoint.cpEast),
                (Gps.GetLongitudeDegree(), Gps.GetLongitudeMinute(), Gps.GetLongitudeSecond(), Gps.GetLongitudeDirection()));
            // IsFix returns the GGA fix quality as a number, not as a flag.
            Assert.Equal((1, 8, 0.9, 545.4, 46.9), (Gps.IsFix(), Gps.GetSatelliteCount(), Gps.GetHDOP(), Gps.GetAltitude(), Gps.GetGeo_Height()));

            // Below the sea and the geoid.
            Gps.FeedGPSReceiver("$GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,-12.5,M,-34.2,M,,*7F\r\n");
            // Minus signs on both the altitude and the geoid height are kept.
            Assert.Equal((-12.5, -34.2), (Gps.GetAltitude(), Gps.GetGeo_Height()));
        }

        [Fact]
        public void Southern_and_western_hemispheres_and_empty_fields()
        {
            TQuaviTec Gps = Fed("$GPGGA,123520,3352.500,S,15112.600,W,2,09,1.0,12.0,M,,M,,*6E");
            // 3352.500 S is 33 + 52.5/60 = 33.875, negative for south; 15112.600 W is 151 +
            // 12.6/60 = 151.21, positive for west.
            Assert.Equal(-33.875, Gps.GetLatitudeAsDecimalDegrees(), 9);
            Assert.Equal(151.21, Gps.GetLongitudeAsDecimalDegrees(), 9);
            // An empty geoid field reads as 0.
            Assert.Equal((2, 0.0), (Gps.IsFix(), Gps.GetGeo_Height()));

            // Empty fields keep the position and satellite count; the fix quality becomes 0.
            Gps.FeedGPSReceiver("$GPGGA,123521,,,,,0,00,,,M,,M,,*60\r\n");
            Assert.Equal(-33.875, Gps.GetLatitudeAsDecimalDegrees(), 9);
            // The satellite count of 0 comes from the field 00, which is present, not from an
            // empty field.
            Assert.Equal((0, 0), (Gps.IsFix(), Gps.GetSatelliteCount()));
        }

        [Fact]
        public void GLL_gives_position_time_and_fix()
        {
            TQuaviTec Gps = Fed("$GPGLL,4916.45,N,12311.12,W,225444,A,*1D");
            // 4916.45 gives 49°16', with 0.45 × 60 = 27 seconds.
            Assert.Equal((49, 16, 27.0, TCardinalPoint.cpNorth),
                (Gps.GetLatitudeDegree(), Gps.GetLatitudeMinute(), Gps.GetLatitudeSecond(), Gps.GetLatitudeDirection()));
            Assert.Equal((123, 11, TCardinalPoint.cpWest), (Gps.GetLongitudeDegree(), Gps.GetLongitudeMinute(), Gps.GetLongitudeDirection()));
            // 0.12 minutes × 60 gives 7.2 seconds.
            Assert.Equal(7.2, Gps.GetLongitudeSecond(), 9);
            TGPSPosition Position = Gps.GetPosition();
            // Time 225444 reads as 22:54:44, and status A gives fix 1.
            Assert.Equal((22, 54, 44, 1), (Position.Hour, Position.Minute, Position.Second, Gps.IsFix()));

            // The status as the last field, without the mode after it.
            Assert.Equal(1, Fed("$GPGLL,4916.45,N,12311.12,W,225444,A*31").IsFix());
        }

        [Fact]
        public void RMC_gives_time_status_position_speed_course_date_and_variation()
        {
            TQuaviTec Gps = Fed(RMC);
            TGPSPosition Position = Gps.GetPosition();
            // Date 230394 gives 23 March, with the two-digit year 94 read as 2094.
            Assert.Equal((2094, 3, 23, 12, 35, 19), (Position.Year, Position.Month, Position.Day, Position.Hour, Position.Minute, Position.Second));
            Assert.Equal((1, 48, 11), (Gps.IsFix(), Gps.GetLatitudeDegree(), Gps.GetLongitudeDegree()));
            // Speed and course come straight from their fields; the variation 003.1 W gives 3.1,
            // with cpWest as the declination.
            Assert.Equal((22.4, 84.4, 3.1, TCardinalPoint.cpWest), (Gps.GetSpeed_Knots(), Gps.GetHeading(), Gps.GetMagnetic_Variation(), Gps.GetDeclination()));
            // GetSpeed_KMH is the knots value passed through KnotsToKmh.
            Assert.Equal(Gps.KnotsToKmh(22.4), Gps.GetSpeed_KMH(), 9);

            // A status other than A clears the fix.
            Gps.FeedGPSReceiver("$GPRMC,123519,V,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W*7D\r\n");
            Assert.Equal(0, Gps.IsFix());
        }

        [Fact]
        public void VTG_gives_courses_and_speeds()
        {
            TQuaviTec Gps = Fed("$GPVTG,054.7,T,034.4,M,005.5,N,010.2,K*48");
            // VTG carries both speeds, so the km/h value is read as sent (10.2). Converting 5.5
            // knots instead would give 10.19.
            Assert.Equal((54.7, 34.4, 5.5, 10.2), (Gps.GetHeading(), Gps.GetMagnetic_Heading(), Gps.GetSpeed_Knots(), Gps.GetSpeed_KMH()));
        }

        [Fact]
        public void GSA_gives_modes_and_dilutions()
        {
            TQuaviTec Gps = Fed("$GPGSA,A,3,04,05,,09,12,,,24,,,,,2.5,1.3,2.1*39");
            // Mode A reads as 1 and M as 2; the last three fields are PDOP, HDOP and VDOP.
            Assert.Equal((1, 3, 2.5, 1.3, 2.1), (Gps.GetMode1(), Gps.GetMode2(), Gps.GetPDOP(), Gps.GetHDOP(), Gps.GetVDOP()));
            Gps.FeedGPSReceiver("$GPGSA,M,2,04,05,,09,12,,,24,,,,,3.5,2.3,3.1*37\r\n");
            // A second GSA replaces the modes and dilutions.
            Assert.Equal((2, 2, 3.1), (Gps.GetMode1(), Gps.GetMode2(), Gps.GetVDOP()));
        }

        [Fact]
        public void GSV_gives_the_satellite_list_and_message_1_starts_it_anew()
        {
            const string Gsv = "$GPGSV,1,1,02,12,40,083,46,31,05,210,38*7A";
            // Feeding message 1 of 1 twice leaves two satellites, not four, because message 1
            // clears the list before adding to it.
            TQuaviTec Gps = Fed(Gsv, Gsv);
            TList Satellites = Gps.GetSatellites();
            Assert.Equal(2, Satellites.Count);
            TSatellite First = (TSatellite) Satellites[0], Second = (TSatellite) Satellites[1];
            // Leading zeros drop: azimuth 083 becomes 83 and elevation 05 becomes 5.
            Assert.Equal((12, 40, 83, 46), (First.PseudoRandomCode, First.Elevation, First.Azimuth, First.SignalToNoiseRatio));
            Assert.Equal((31, 5, 210, 38), (Second.PseudoRandomCode, Second.Elevation, Second.Azimuth, Second.SignalToNoiseRatio));
        }

        [Fact]
        public void ZDA_gives_UTC_time()
        {
            // ZDA gives day, month and year in that order, so 04,07,2002 is 4 July 2002.
            TGPSPosition Position = Fed("$GPZDA,201530.00,04,07,2002,00,00*60").GetPosition();
            Assert.Equal((20, 15, 30), (Position.Hour, Position.Minute, Position.Second));
            Assert.Equal((2002, 7, 4), (Position.Year, Position.Month, Position.Day));
        }

        [Fact]
        public void MSS_gives_receiver_status()
        {
            // The fields in order are signal strength, SNR, frequency and data rate, each read as
            // a number.
            TReceiverStatus Status = Fed("$GPMSS,55,27,318.0,100,*66").GetReceiverStatus();
            Assert.Equal((55.0, 27.0, 318.0, 100.0), (Status.SignalStrength, Status.SNR, Status.Frequency, Status.DataRate));
        }

        [Fact]
        public void RMB_and_BWC_give_navigation_info()
        {
            TQuaviTec Gps = Fed("$GPRMB,A,0.66,L,003,004,4917.24,N,12309.57,W,001.3,052.5,000.5,V*20");
            TNavigationInfo Info = Gps.GetNavigationInfo();
            // L gives dirLeft; the origin and destination ids stay text, leading zeros included.
            Assert.Equal((0.66, TDirection.dirLeft, "003", "004"), (Info.CrossTrackError, Info.DirectionToSteer, Info.Origin, Info.Destination));
            Assert.Equal((1.3, 52.5, 0.5), (Info.RangeToDestination, Info.TrueBearingToDestination, Info.VelocityTowardsDestination));

            // Info was fetched before this sentence yet now shows BWC's values, so
            // GetNavigationInfo hands out an object that later sentences update.
            Gps.FeedGPSReceiver("$GPBWC,225444,4917.24,N,12309.57,W,051.9,T,031.6,M,001.3,N,004*29\r\n");
            Assert.Equal((51.9, 31.6, 1.3, "004"),
                (Info.TrueBearingToDestination, Info.MagneticBearingToDestination, Info.RangeToDestination, Info.Destination));
        }

        [Fact]
        public void Sentences_split_across_feeds_are_read_whole_and_text_before_dollar_is_dropped()
        {
            TQuaviTec Gps = new TQuaviTec(null);
            // Text before $ is dropped and the incomplete sentence waits for the rest, so nothing
            // is decoded yet.
            Gps.FeedGPSReceiver("noise$GPGGA,123519,4807.0");
            Assert.Equal(0, Gps.GetLatitudeDegree());
            Gps.FeedGPSReceiver("38,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r\nrest");
            // The sentence is decoded once it completes at CR LF; GetRawData returns the text of
            // the latest feed, trailing rest included.
            Assert.Equal((48, "38,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47\r\nrest"), (Gps.GetLatitudeDegree(), Gps.GetRawData()));
        }

        [Fact]
        public void Checksum_is_enforced()
        {
            // A wrong checksum, a missing one, and one that is not hexadecimal.
            TQuaviTec Gps = Fed(GGA.Replace("*47", "*46"), GGA.Replace("*47", ""), GGA.Replace("*47", "*G7"));
            // None of the three sentences is decoded, so the latitude keeps its starting value of
            // 0.
            Assert.Equal(0, Gps.GetLatitudeDegree());
        }

        /// <summary>
        /// setenv from the C library changes TZ for native code in the process, which is what the
        /// local-time results below depend on.
        /// </summary>
        [DllImport("libc.so.6")]
        private static extern int setenv(string name, string value, int overwrite);

        [Fact]
        public void UTC_date_time_and_local_date_time_in_zones_with_and_without_daylight_saving()
        {
            TQuaviTec Gps = Fed(RMC);
            Assert.Equal(new DateTime(2094, 3, 23, 12, 35, 19).ToOADate(), Gps.GetUTCDateTime(), 9);
            // Windows semantics: the zone's bias now, standard or daylight, applies to the fix.
            TimeSpan Offset = TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin").GetUtcOffset(DateTime.UtcNow);
            // This assumes the machine's local zone is Europe/Berlin.
            Assert.Equal(new DateTime(2094, 3, 23, 12, 35, 19).Add(Offset).ToOADate(), Gps.GetLocalDateTime(), 9);
            // JST-9 is nine hours ahead of UTC with no daylight saving, so 12:35:19 becomes
            // 21:35:19.
            setenv("TZ", "JST-9", 1);
            try
            {
                Assert.Equal(new DateTime(2094, 3, 23, 21, 35, 19).ToOADate(), Gps.GetLocalDateTime(), 9);
            }
            finally
            {
                // Resets TZ to the value the managed environment reports, so later tests see the
                // machine's zone again.
                setenv("TZ", Environment.GetEnvironmentVariable("TZ"), 1);
            }

            // No date received yet: year 0 is no valid date, which gives 0.
            Assert.Equal(0.0, (double) Fed().GetUTCDateTime());
        }

        [Fact]
        public void Unit_conversions()
        {
            TQuaviTec Gps = Fed();
            // The knots factor is 100/53.97, so 100 km/h is 53.97 knots and back again.
            Assert.Equal((53.97, 100.0), (Gps.KmhToKnots(100), Gps.KnotsToKmh(53.97)));
            Assert.Equal((1.0, 1.609344), (Gps.KmToMiles(1.609344), Gps.MilesToKm(1)));
            Assert.Equal((1.852, 1.0), (Gps.NauticalMilesToKm(1), Gps.KmToNauticalMiles(1.852)));
        }

        [Fact]
        public void Coordinate_conversions_with_both_hemispheres()
        {
            TQuaviTec Gps = Fed();
            // 48 + 7/60 + 2.28/3600 = 48.1173; south makes the value negative.
            Assert.Equal(48.1173, Gps.DMSToDecimalDegrees(48, 7, 2.28, TCardinalPoint.cpNorth), 9);
            Assert.Equal(-48.1173, Gps.DMSToDecimalDegrees(48, 7, 2.28, TCardinalPoint.cpSouth), 9);
            // East gives the negative sign and west the positive one.
            Assert.Equal(-11.5, Gps.DMSToDecimalDegrees(11, 30, 0, TCardinalPoint.cpEast), 9);
            Assert.Equal(11.5, Gps.DMSToDecimalDegrees(11, 30, 0, TCardinalPoint.cpWest), 9);
            // 45° south is -π/4 radians.
            Assert.Equal(-Math.PI / 4, Gps.DMSToRadians(45, 0, 0, TCardinalPoint.cpSouth), 9);
            Assert.Equal((Math.PI, 180.0), (Gps.DecimalDegreesToRadians(180), Gps.RadiansToDecimalDegrees(Math.PI)));

            int Degree = 0, Minute = 0;
            double Second = 0;
            TCardinalPoint Direction = TCardinalPoint.cpNorth;
            // 0.5125° is 30.75 minutes, which gives 30 minutes and 0.75 × 60 = 45 seconds; the
            // negative sign gives south.
            Gps.LatitudeDecimalDegreesToDMS(-33.5125, ref Degree, ref Minute, ref Second, ref Direction);
            Assert.Equal((33, 30, TCardinalPoint.cpSouth), (Degree, Minute, Direction));
            Assert.Equal(45, Second, 6);
            // A negative longitude gives east, by the same sign rule as DMSToDecimalDegrees.
            Gps.LongitudeDecimalDegreesToDMS(-11.5, ref Degree, ref Minute, ref Second, ref Direction);
            Assert.Equal((11, 30, TCardinalPoint.cpEast), (Degree, Minute, Direction));
            // Positive radians give west for longitude and north for latitude.
            Gps.LongitudeRadiansToDMS(Math.PI / 4, ref Degree, ref Minute, ref Second, ref Direction);
            Assert.Equal((45, 0, TCardinalPoint.cpWest), (Degree, Minute, Direction));
            Gps.LatitudeRadiansToDMS(Math.PI / 4, ref Degree, ref Minute, ref Second, ref Direction);
            Assert.Equal((45, 0, TCardinalPoint.cpNorth), (Degree, Minute, Direction));
        }

        [Fact]
        public void Distance_and_bearing_between_points_and_from_the_current_position()
        {
            TQuaviTec Gps = Fed();
            // One degree of longitude on the equator, east being negative.
            Assert.Equal(111.32, Gps.Distance_KM(0, 0, 0, -1), 2);
            Assert.Equal(111.32 / 1.609344, Gps.Distance_Miles(0, 0, 0, -1), 2);
            // Due east (longitude -1) is bearing 90, and due north is 0.
            Assert.Equal(90, Gps.Bearing(0, 0, 0, -1), 9);
            Assert.Equal(0, Gps.Bearing(0, 0, 1, 0), 9);
            // The DMS overload takes degree, minute, second and direction for each latitude and
            // longitude; going from 0° W to 1° E is the same one degree.
            Assert.Equal(111.32, Gps.Distance_KM(0, 0, 0, TCardinalPoint.cpNorth, 0, 0, 0, TCardinalPoint.cpWest,
                0, 0, 0, TCardinalPoint.cpNorth, 1, 0, 0, TCardinalPoint.cpEast), 2);
            // Going to 1° W means heading west, which is bearing 270.
            Assert.Equal(270, Gps.Bearing(0, 0, 0, TCardinalPoint.cpNorth, 0, 0, 0, TCardinalPoint.cpWest,
                0, 0, 0, TCardinalPoint.cpNorth, 1, 0, 0, TCardinalPoint.cpWest), 9);

            Gps.FeedGPSReceiver(GGA + "\r\n");
            double Latitude = Gps.GetLatitudeAsDecimalDegrees(), Longitude = Gps.GetLongitudeAsDecimalDegrees();
            // The To methods measure from the last decoded position, so they must match the
            // point-to-point forms started at GGA's position; 12° E is -12 in decimal form.
            Assert.Equal(Gps.Distance_KM(Latitude, Longitude, 49, -12), Gps.DistanceTo_KM(49, -12), 9);
            Assert.Equal(Gps.Distance_Miles(Latitude, Longitude, 49, -12), Gps.DistanceTo_Miles(49, 0, 0, TCardinalPoint.cpNorth, 12, 0, 0, TCardinalPoint.cpEast), 9);
            Assert.Equal(Gps.Bearing(Latitude, Longitude, 49, -12), Gps.BearingTo(49, 0, 0, TCardinalPoint.cpNorth, 12, 0, 0, TCardinalPoint.cpEast), 9);
            Assert.Equal(Gps.Bearing(Latitude, Longitude, 49, -12), Gps.BearingTo(49, -12), 9);
        }

        [Fact]
        public void Demo_check_shows_its_messages_and_terminates_outside_the_IDE_but_not_in_the_designer()
        {
            TextWriter Console_ = Console.Out;
            StringWriter Output = new StringWriter();
            Console.SetOut(Output);
            try
            {
                // With an owner that is designing, the demo check prints nothing.
                Component Form = new Component();
                TComponentHelper.SetDesigning(Form, true);
                new TQuaviTec(Form);
                Assert.Equal("", Output.ToString());

                // Without an owner the check prints both lines and calls Application.Terminate,
                // which only sets a flag, so the test process carries on.
                new TQuaviTec(null);
            }
            finally
            {
                Console.SetOut(Console_);
            }
            // Only the unowned component wrote, so the captured text holds each message exactly
            // once.
            Assert.Equal("AlroTec - Demo version by Pelnotix Soft.\nAlroTec - Demo version runs only with Delphi or C++Builder IDE.\n",
                Output.ToString());
            // Forms.Application is static, so Terminated stays set for the rest of the run.
            Assert.True(Forms.Application.Terminated);
        }

        /// <summary>
        /// Records every Notification it receives before passing it on, so tests can see inserts
        /// and removals.
        /// </summary>
        private class Watcher : TQuaviTec
        {
            public readonly List<(Component, TOperation)> Seen = new List<(Component, TOperation)>();

            public Watcher(Component AOwner) : base(AOwner) { }

            protected override void Notification(Component AComponent, TOperation Operation)
            {
                Seen.Add((AComponent, Operation));
                base.Notification(AComponent, Operation);
            }
        }

        [Fact]
        public void Component_model_names_tags_ownership_free_notification_and_class_members()
        {
            Watcher Form = new Watcher(null);
            TQuaviTec Gps = new TQuaviTec(Form);
            // Creating an owned component notifies the owner with opInsert, the first entry in its
            // list.
            Assert.Equal((Gps, TOperation.opInsert), Form.Seen[0]);
            Gps.set_Name("Gps1");
            Gps.Tag = 7;
            Assert.Equal(("Gps1", 7, 3.1), (Gps.get_Name(), Gps.Tag, Gps.Version));
            // FindComponent ignores case.
            Assert.Same(Gps, Form.FindComponent("GPS1"));
            // A second component under the same owner cannot take the same name in different case.
            // The component is still created and stays owned, as the count below shows.
            Assert.Throws<EComponentError>(() => new TQuaviTec(Form).set_Name("gps1"));
            // A name must be an identifier, so one that starts with a digit is refused.
            Assert.Throws<EComponentError>(() => Gps.set_Name("1st"));

            TQuaviTec.MetaTQuaviTec Meta = new TQuaviTec.MetaTQuaviTec();
            // ClassNameIs ignores case.
            Assert.Equal(("TQuaviTec", true), (TQuaviTec.ClassName(Meta), TQuaviTec.ClassNameIs(Meta, "tquavitec")));
            Assert.Equal(typeof(Component), TObjectHelper.ClassInfo(TQuaviTec.ClassParent(Meta)));
            Assert.True(TQuaviTec.InheritsFrom(Meta, new MetaClass(typeof(Component))));
            Assert.Equal(typeof(TQuaviTec), TObjectHelper.ClassInfo(Gps.ClassType()));
            // Creating through the class reference gives an owned TQuaviTec, as the constructor
            // does.
            TQuaviTec Made = (TQuaviTec) Meta.Create(Form);
            Made.set_Name("Made");
            Assert.Same(Made, Form.FindComponent("Made"));
            List<Component> Owned = new List<Component>();
            foreach (Component C in Form)
                Owned.Add(C);
            // There are three owned components, in order of creation: Gps, the one whose name was
            // refused, and Made.
            Assert.Equal(3, Owned.Count);
            Assert.Equal((Gps, Made), (Owned[0], Owned[2]));

            // A watcher outside the form hears of the freeing; the form frees what it owns.
            Watcher Outside = new Watcher(null);
            // Outside does not own Gps, so only FreeNotification lets it hear that Gps is being
            // freed.
            Gps.FreeNotification(Outside);
            Form.Free();
            Assert.Contains((Gps, TOperation.opRemove), Outside.Seen);
            // After Free the form no longer finds its former child by name.
            Assert.Null(Form.FindComponent("Gps1"));
        }
    }
}
