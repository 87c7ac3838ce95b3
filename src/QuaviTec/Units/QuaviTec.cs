/*
 * Declares shared GPS types: an earth-radius constant, cardinal-point and steering enums, the NMEA
 * sentence enum with its bit-flag set TNMEACommands, event delegates for position and parameter
 * changes, and field holders for receiver status, satellites, navigation and a full position fix.
 * TGPSPosition owns a list of TSatellite objects and frees them in Dispose, while the other
 * holders pass Free straight to TObjectHelper.
 */
using System;

using Borland.Vcl;
using Borland.Vcl.Units;
using Borland.Delphi;

namespace QuaviTec.Units
{
    #region Constants
    public sealed class QuaviTec
    {
        public const double RADIUS_EARTH = 6378.14;
    }
    #endregion
}

namespace QuaviTec
{
    #region Types

    public enum TCardinalPoint : byte
    {
        cpNorth,
        cpSouth,
        cpEast,
        cpWest
    }

    public enum TDirection : byte
    {
        dirForward,
        dirLeft,
        dirRight
    }

    /// <summary>
    /// Ordinals run 0 to 10 in declaration order; TNMEACommands shifts 1 by each ordinal, so
    /// reordering here changes every flag value.
    /// </summary>
    public enum NMEA : byte
    {
        GPAAM,
        GPBWC,
        GPGGA,
        GPGLL,
        GPMSS,
        GPRMB,
        GPRMC,
        GPGSA,
        GPGSV,
        GPVTG,
        GPZDA
    }

    /// <summary>
    /// Each member is 1 shifted by its NMEA ordinal, e.g. GPRMC is 1 &lt;&lt; 6 = 64 and GPZDA is 1
    /// &lt;&lt; 10 = 1024, so values combine with | and are tested with &amp;; the ushort base
    /// holds at most 16 sentence types before a shift no longer fits.
    /// </summary>
    [Flags]
    [Borland.Delphi.TSetElementType(typeof(NMEA))]
    [Serializable]
    public enum TNMEACommands : ushort
    {
        GPAAM  = 1 << (int)NMEA.GPAAM,
        GPBWC  = 1 << (int)NMEA.GPBWC,
        GPGGA  = 1 << (int)NMEA.GPGGA,
        GPGLL  = 1 << (int)NMEA.GPGLL,
        GPMSS  = 1 << (int)NMEA.GPMSS,
        GPRMB  = 1 << (int)NMEA.GPRMB,
        GPRMC  = 1 << (int)NMEA.GPRMC,
        GPGSA  = 1 << (int)NMEA.GPGSA,
        GPGSV  = 1 << (int)NMEA.GPGSV,
        GPVTG  = 1 << (int)NMEA.GPVTG,
        GPZDA  = 1 << (int)NMEA.GPZDA
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Reports one coordinate as whole degrees and minutes plus fractional seconds, with the
    /// hemisphere carried in Direction.
    /// </summary>
    public delegate void TPositionChangeEvent(object Sender, int Degree, int Minute, [Extended] double Second, TCardinalPoint Direction);

    public delegate void TShortPositionChangeEvent(object Sender, [Extended] double Latitude, [Extended] double Longitude);

    public delegate void TShortPosition3DChangeEvent(object Sender,
        [Extended] double Latitude, [Extended] double Longitude, [Extended] double Altitude);

    public delegate void TParamChangeEvent(object Sender, [Extended] double Value);

    public delegate void TArrivalEvent(object Sender, string Waypoint, [Extended] double CircleRadius);

    public delegate void TSatelliteReceiveEvent(object Sender, TSatellite Satellite);
    #endregion

    #region TReceiverStatus
    [TUnitName("QuaviTec")]
    public class TReceiverStatus
    {
        public double SignalStrength = 0;
        public double SNR = 0;
        public double Frequency = 0;
        public double DataRate = 0;

        public void Free()
        {
            TObjectHelper.Free(this);
        }
    }
    #endregion

    #region TSatellite
    [TUnitName("QuaviTec")]
    public class TSatellite
    {
        public int PseudoRandomCode = 0;
        public int Azimuth = 0;
        public int Elevation = 0;
        public int SignalToNoiseRatio = 0;

        public void Free()
        {
            TObjectHelper.Free(this);
        }
    }
    #endregion

    #region TNavigationInfo
    [TUnitName("QuaviTec")]
    public class TNavigationInfo
    {
        public String Origin = string.Empty;
        public String Destination = string.Empty;

        /// <summary>
        /// RangeToDestination starts at -1 rather than 0, so a range that was never set differs
        /// from a zero range.
        /// </summary>
        public double RangeToDestination = -1,
            TrueBearingToDestination = 0,
            MagneticBearingToDestination = 0,
            VelocityTowardsDestination = 0,
            CrossTrackError = 0;

        public TDirection DirectionToSteer = TDirection.dirForward;

        public void Free()
        {
            TObjectHelper.Free(this);
        }
    }
    #endregion

    #region TGPSPosition
    [TUnitName("QuaviTec")]
    public class TGPSPosition : IDisposable
    {
        public int
            Latitude_Degree = 0,
            Latitude_Minute = 0,
            Longitude_Degree = 0,
            Longitude_Minute = 0;

        public double
            Latitude_Second = 0,
            Longitude_Second = 0,
            Altitude = 0,
            Heading = 0,
            Speed_Knots = 0,
            Speed_KMH = 0,
            Magnetic_Variation = 0,
            Magnetic_Heading = 0,
            PDOP = 0,
            HDOP = 0,
            VDOP = 0,
            Geo_Height = 0;

        /// <summary>
        /// Defaults give north latitude, west longitude and east declination until values are
        /// assigned.
        /// </summary>
        public TCardinalPoint
            Latitude_Direction = TCardinalPoint.cpNorth,
            Longitude_Direction = TCardinalPoint.cpWest,
            Declination = TCardinalPoint.cpEast;

        /// <summary>
        /// Day, Month, Mode1 and Mode2 start at 1 rather than 0; the other fields start at 0.
        /// </summary>
        public ushort
            Day = 1,
            Month = 1,
            Year = 0,
            Hour = 0,
            Minute = 0,
            Second = 0,
            Millisecond = 0,
            Satellite_Count = 0,
            Fix = 0,
            Mode1 = 1,
            Mode2 = 1;

        /// <summary>
        /// Owned by this position: each item must be a TSatellite, because Dispose casts every
        /// entry and frees it.
        /// </summary>
        public TList Satellites = new TList();

        /// <summary>
        /// Set after the first Dispose, so a repeated Dispose call frees nothing twice.
        /// </summary>
        protected internal bool Disposed_ = false;

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                int i;

                // Count - 1 is -1 for an empty list, so the body is skipped; items are freed
                // before the list itself.
                for (i = 0; i <= Satellites.Count - 1; i++)
                    (Satellites[i] as TSatellite).Free();

                Satellites.Free();

                Disposed_ = true;
            }
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }
    }
    #endregion
}
