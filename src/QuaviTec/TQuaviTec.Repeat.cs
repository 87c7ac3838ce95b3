/*
 * Turns raw GPS receiver text into a stored fix and change events. FeedGPSReceiver keeps the text
 * and passes it to ParseNMEA, which asks ExtractCommands to split it into "$...\r\n" sentences,
 * keeping an unfinished tail in FDelayedData for the next call. IsValidCommand filters each
 * sentence by checksum and by the FCommands flags, and ExtractPosition parses each one that
 * passes, field by field, into FPosition, FReceiverStatus and FNavigationInfo. Events fire after
 * each sentence, and only for values that changed under exact comparison; OnReceive fires once per
 * feed, after all of them. The public methods read that shared state and convert between
 * degrees-minutes-seconds, decimal degrees and radians, using one sign rule (south and east
 * negative) for distance and bearing.
 */
using System;
using System.Runtime.CompilerServices;
namespace QuaviTec
{
    using Borland.Vcl.Classes;
    using SystemUnit = Borland.Delphi.System.Unit;
    
    
    /// <summary>Type definition for TQuaviTec</summary>
    public partial class TQuaviTec : System.ComponentModel.Component, System.IDisposable
    {
        /// <summary>
        /// Decides whether one extracted sentence is passed on for parsing. When FForceCheckSum is
        /// set, a sentence whose "*hh" checksum is missing or wrong is rejected before its type is
        /// looked at; when it is clear, the checksum is not examined at all. Otherwise the first
        /// six characters must match one of eleven "$GP" types, and that type's flag must be set in
        /// FCommands. Any other talker prefix or type gives false. Example: "$GPGGA,..." with a
        /// good checksum passes only while TNMEACommands.GPGGA is in FCommands.
        /// </summary>
        internal bool IsValidCommand(string strNMEA)
        {
            // Starts false so each branch only has to raise it; an unknown type or a disabled flag
            // leaves it false.
            bool Result = false;
            if (FForceCheckSum
                && !CheckSumOk(strNMEA))
            {
                Result = false;
            }
            else
            {
                // SafeCopy returns "" for a sentence shorter than six characters, so short input
                // matches no type and falls through to false instead of throwing.
                if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGLL") == 0)
                {
                    if ((FCommands & TNMEACommands.GPGLL) != 0)
                    {
                        Result = true;
                    }
                }
                else
                {
                    if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGGA") == 0)
                    {
                        if ((FCommands & TNMEACommands.GPGGA) != 0)
                        {
                            Result = true;
                        }
                    }
                    else
                    {
                        if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPVTG") == 0)
                        {
                            if ((FCommands & TNMEACommands.GPVTG) != 0)
                            {
                                Result = true;
                            }
                        }
                        else
                        {
                            if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPRMC") == 0)
                            {
                                if ((FCommands & TNMEACommands.GPRMC) != 0)
                                {
                                    Result = true;
                                }
                            }
                            else
                            {
                                if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGSA") == 0)
                                {
                                    if ((FCommands & TNMEACommands.GPGSA) != 0)
                                    {
                                        Result = true;
                                    }
                                }
                                else
                                {
                                    if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGSV") == 0)
                                    {
                                        if ((FCommands & TNMEACommands.GPGSV) != 0)
                                        {
                                            Result = true;
                                        }
                                    }
                                    else
                                    {
                                        if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPZDA") == 0)
                                        {
                                            if ((FCommands & TNMEACommands.GPZDA) != 0)
                                            {
                                                Result = true;
                                            }
                                        }
                                        else
                                        {
                                            if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPMSS") == 0)
                                            {
                                                if ((FCommands & TNMEACommands.GPMSS) != 0)
                                                {
                                                    Result = true;
                                                }
                                            }
                                            else
                                            {
                                                if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPAAM") == 0)
                                                {
                                                    if ((FCommands & TNMEACommands.GPAAM) != 0)
                                                    {
                                                        Result = true;
                                                    }
                                                }
                                                else
                                                {
                                                    if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPRMB") == 0)
                                                    {
                                                        if ((FCommands & TNMEACommands.GPRMB) != 0)
                                                        {
                                                            Result = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The last type folds the name test and the flag
                                                        // test into one condition; the result is the same as
                                                        // in the nested form above.
                                                        if (((string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPBWC") == 0) 
                                                                    && ((FCommands & TNMEACommands.GPBWC) != 0)))
                                                        {
                                                            Result = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return Result;
        }
        
        /// <summary>
        /// Splits incoming text into complete sentences, each running from a '$' up to but not
        /// including the next CR LF, so the "*hh" checksum stays attached for CheckSumOk. Text
        /// before a '$' is dropped. An unfinished sentence (a '$' with no CR LF after it) is saved
        /// in FDelayedData and put in front of the next call's input. Example: "$A\r\n$B" hands
        /// "$A" to IsValidCommand and leaves "$B" waiting; a later "C\r\n" then produces "$BC". The
        /// caller owns the returned list and must free it; ParseNMEA does so.
        /// </summary>
        internal TStringList ExtractCommands(string strNMEA)
        {
            int pos;
            int posEnd;
            string strTemp;
            // The list is created before the try, so it is returned even when an exception stops
            // the loop part way, and the sentences found up to that point are kept.
            TStringList Result = new TStringList();
            // Prepending the saved tail rebuilds a sentence that was split across two calls.
            // Clearing the field straight after means a tail is used once, and it is only replaced
            // if this call also ends with an unfinished sentence.
            strTemp = (FDelayedData + strNMEA);
            FDelayedData = "";
            try
            {
                // While exist commands in the string...
                while (((strTemp != null) 
                            && (strTemp.Length > 0)))
                {
                    // Both searches are 1-based and give 0 when nothing is found; each pass looks
                    // only at the first '$' and the first CR LF.
                    pos = SystemUnit.Pos("$", strTemp);
                    posEnd = SystemUnit.Pos("\r\n", strTemp);
                    // A '$' before the first CR LF marks one whole sentence. Example: "$A\r\n$B"
                    // gives pos 1 and posEnd 3, so the command is SafeCopy(.., 1, 2) = "$A".
                    if (((pos > 0) 
                                && (posEnd > pos)))
                    {
                        // The length posEnd - pos leaves out the CR LF itself. Any text between
                        // the '$' and the CR LF, including a second '$', stays inside this one
                        // command.
                        string strCommand = SafeCopy(strTemp, pos, (posEnd - pos));
                        // Only sentences that pass the checksum and type filter are kept or
                        // logged; rejected ones are dropped without notice.
                        if (IsValidCommand(strCommand))
                        {
                            Result.Add(strCommand);
                            if (FNMEALog)
                            {
                                WriteLog(strCommand);
                            }
                        }
                        // The count len - posEnd - 1 is the number of characters after the LF, and
                        // copying from posEnd + 2 ends exactly on the last character. In the
                        // "$A\r\n$B" example, length 6 gives copy(5, 2) = "$B". When the CR LF
                        // closes the string the count is zero, and the string is emptied.
                        if ((((strTemp != null) ? strTemp.Length : 0) - posEnd - 1) > 0)
                        {
                            strTemp = SafeCopy(strTemp, (posEnd + 2), (((strTemp != null) ? strTemp.Length : 0) - posEnd - 1));
                        }
                        else
                        {
                            strTemp = "";
                        }
                    }
                    else if (((pos > 0) 
                                && (posEnd > 0)))
                    {
                        // A CR LF that comes before the first '$' ends a fragment that has no
                        // start. Everything ahead of the '$' is cut, so the next pass begins at
                        // it: "x\r\n$A\r\n" becomes "$A\r\n".
                        strTemp = SafeCopy(strTemp, pos, (((strTemp != null) ? strTemp.Length : 0) - pos + 1));
                    }
                    else if (((pos > 0) 
                                && (posEnd == 0)))
                    {
                        // A '$' with no CR LF anywhere after it is an unfinished sentence. It is
                        // parked from the '$' onward, and emptying strTemp ends the loop.
                        FDelayedData = SafeCopy(strTemp, pos, (((strTemp != null) ? strTemp.Length : 0) - pos + 1));
                        strTemp = "";
                    }
                    else
                    {
                        // With no '$' left, whatever remains is discarded, even if it holds a CR
                        // LF, and nothing is saved for the next call.
                        strTemp = "";
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return Result;
        }
        
        /// <summary>
        /// Parses one validated sentence into the shared state and then raises change events. The
        /// sentence type is chosen from the first six characters. Each branch walks the fields left
        /// to right in the same way: find the next comma, take the text before it, then cut the
        /// string down to what follows. Position, altitude, speed and heading are compared exactly
        /// with the stored values and set flags, and the events are raised from those flags at the
        /// end in a fixed order. Most numeric fields are converted inside their own try, and an
        /// outer catch swallows everything else, including exceptions thrown by event handlers.
        /// </summary>
        internal void ExtractPosition(string strNMEA)
        {
            // Scratch outputs for ExtractCoord, ExtractUTCTime and ExtractUTCDate. The latitude
            // variables are reused for longitude because each value is copied into FPosition
            // before the next field is read.
            ushort uLt_Degree = 0;
            ushort uLt_Minute = 0;
            double dbLt_Second = 0.0;
            ushort dbUTC_Hour = 0;
            ushort dbUTC_Minute = 0;
            ushort dbUTC_Second = 0;
            ushort dbUTC_MSecond = 0;
            ushort uYear = 0;
            ushort uMonth = 0;
            ushort uDay = 0;
            // Waypoint name and distance handed to OnArrival. Only the RMB and AAM branches fill
            // them, and the distance stays 0.0 for RMB.
            string sNav_Warning = null;
            double dbNav_Distance = 0.0;
            // Working copy that shrinks from the left as fields are consumed; the parameter itself
            // is not changed.
            string strTemp_Position = strNMEA;
            try
            {
                // Change flags. Each is set only when a field parses and differs from the stored
                // value, and all of them are read once, after the type branches.
                bool bChangeLatitude = false;
                bool bChangeLongitude = false;
                string sTemp;
                bool bArrival = false;
                bool bChangeAlt = false;
                bool bChangeSpeed = false;
                bool bChangeHeading = false;
                int iCursorPos;
                string sSatList;
                string sSat_Count;
                string sWarn_Sentence;
                string sComp_Arr;
                TSatellite Sat;
                string sNav_Dir;
                // ZDA: UTC time, then day, month and year in separate fields. Only the date and
                // time are stored, and no event is raised for them.
                if (string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPZDA") == 0)
                {
                    // Field-walking idiom used throughout: Pos gives the 1-based index p of the
                    // next comma, SafeCopy(s, 1, p - 1) is the field, and SafeCopy(s, p + 1, len -
                    // p) is the rest. Example: for "1234,N,..." p is 5, the field is "1234" and
                    // the rest starts at "N". When no comma is left, p is 0, the field comes out
                    // "" and the rest is the whole string; this is why last fields fall back to
                    // searching for '*'.
                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                    // ExtractUTCTime may write some of its outputs before failing. The stored time
                    // is copied only on success, so a bad field leaves the previous time in place.
                    if (ExtractUTCTime(sTemp, ref dbUTC_Hour, ref dbUTC_Minute, ref dbUTC_Second, ref dbUTC_MSecond))
                    {
                        FPosition.Millisecond = dbUTC_MSecond;
                        FPosition.Second = dbUTC_Second;
                        FPosition.Minute = dbUTC_Minute;
                        FPosition.Hour = dbUTC_Hour;
                    }
                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                    // Day, month and year are separate fields, joined here as "ddmmyyyy".
                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                    sTemp = (sTemp + SafeCopy(strTemp_Position, 1, (iCursorPos - 1)));
                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                    sTemp = (sTemp + SafeCopy(strTemp_Position, 1, (iCursorPos - 1)));
                    // With a four-digit year the joined text has eight characters and takes the
                    // long branch of ExtractUTCDate. The stored date changes only when all three
                    // parts convert.
                    if (ExtractUTCDate(sTemp, ref uYear, ref uMonth, ref uDay))
                    {
                        FPosition.Year = uYear;
                        FPosition.Month = uMonth;
                        FPosition.Day = uDay;
                    }
                }
                else
                {
                    // GGA fields, in order: UTC time, latitude, N/S, longitude, E/W, fix quality,
                    // satellites used, HDOP, altitude, altitude unit, geoid height. This is the
                    // only branch that writes Satellite_Count, Altitude and Geo_Height.
                    if (string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPGGA") == 0)
                    {
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        if (ExtractUTCTime(sTemp, ref dbUTC_Hour, ref dbUTC_Minute, ref dbUTC_Second, ref dbUTC_MSecond))
                        {
                            FPosition.Millisecond = dbUTC_MSecond;
                            FPosition.Second = dbUTC_Second;
                            FPosition.Minute = dbUTC_Minute;
                            FPosition.Hour = dbUTC_Hour;
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        // "4807.038" becomes 48°, 7′ and 2.28″ (38 × 60 / 1000). An empty field
                        // makes ExtractCoord fail, and the stored latitude is left alone.
                        if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                        {
                            // Any difference in degree, minute or exact second counts as movement.
                            // Only then are the three parts stored, so identical readings raise no
                            // event.
                            if (((FPosition.Latitude_Degree != uLt_Degree) 
                                        || ((FPosition.Latitude_Minute != uLt_Minute) 
                                        || !CompareFloats(FPosition.Latitude_Second, dbLt_Second))))
                            {
                                bChangeLatitude = true;
                                FPosition.Latitude_Degree = uLt_Degree;
                                FPosition.Latitude_Minute = uLt_Minute;
                                FPosition.Latitude_Second = dbLt_Second;
                            }
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        // An empty hemisphere field leaves the stored direction unchanged.
                        if (((sTemp != null) 
                                    && (sTemp.Length > 0)))
                        {
                            // Only "N", in either case, means north; any other non-empty text is
                            // taken as south.
                            if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "N") == 0))
                            {
                                if ((FPosition.Latitude_Direction != TCardinalPoint.cpNorth))
                                {
                                    // Flipping the hemisphere only moves the point when the
                                    // latitude is non-zero, so flipping 0°0′0″ is stored without
                                    // an event. FPosition already holds this sentence's magnitude
                                    // here whenever the coordinate field parsed.
                                    if (((FPosition.Latitude_Degree > 0) 
                                                || ((FPosition.Latitude_Minute > 0) 
                                                || (FPosition.Latitude_Second > 0))))
                                    {
                                        bChangeLatitude = true;
                                    }
                                    FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                }
                            }
                            else
                            {
                                if ((FPosition.Latitude_Direction != TCardinalPoint.cpSouth))
                                {
                                    if (((FPosition.Latitude_Degree > 0) 
                                                || ((FPosition.Latitude_Minute > 0) 
                                                || (FPosition.Latitude_Second > 0))))
                                    {
                                        bChangeLatitude = true;
                                    }
                                    FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                }
                            }
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        // Longitude has three-digit degrees. "01131.000" gives 11°, 31′ and 0″,
                        // because the last two digits before the point are always minutes and the
                        // rest are degrees.
                        if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                        {
                            if (((FPosition.Longitude_Degree != uLt_Degree) 
                                        || ((FPosition.Longitude_Minute != uLt_Minute) 
                                        || !CompareFloats(FPosition.Longitude_Second, dbLt_Second))))
                            {
                                bChangeLongitude = true;
                                FPosition.Longitude_Degree = uLt_Degree;
                                FPosition.Longitude_Minute = uLt_Minute;
                                FPosition.Longitude_Second = dbLt_Second;
                            }
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        if (((sTemp != null) 
                                    && (sTemp.Length > 0)))
                        {
                            // Only "E", in either case, counts as east; any other non-empty letter
                            // sets west. The same zero-magnitude rule applies as for latitude.
                            if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "E") == 0))
                            {
                                if ((FPosition.Longitude_Direction != TCardinalPoint.cpEast))
                                {
                                    if (((FPosition.Longitude_Degree > 0) 
                                                || ((FPosition.Longitude_Minute > 0) 
                                                || (FPosition.Longitude_Second > 0))))
                                    {
                                        bChangeLongitude = true;
                                    }
                                    FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                }
                            }
                            else
                            {
                                if ((FPosition.Longitude_Direction != TCardinalPoint.cpWest))
                                {
                                    if (((FPosition.Longitude_Degree > 0) 
                                                || ((FPosition.Longitude_Minute > 0) 
                                                || (FPosition.Longitude_Second > 0))))
                                    {
                                        bChangeLongitude = true;
                                    }
                                    FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                }
                            }
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        // Fix quality is stored as a number. Empty or non-numeric text gives 0, so
                        // a GGA without a fix clears what GLL or RMC set.
                        string sFixQuality = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                        if (((sFixQuality != null) 
                                    && (sFixQuality.Length > 0)))
                        {
                            try
                            {
                                FPosition.Fix = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(sFixQuality)));
                            }
                            catch (System.Exception)
                            {
                                FPosition.Fix = 0;
                            }
                        }
                        else
                        {
                            FPosition.Fix = 0;
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        try
                        {
                            // An empty or non-numeric field makes StrToInt throw, so the previous
                            // satellite count stays.
                            FPosition.Satellite_Count = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 1, 
                                        (iCursorPos - 1)))));
                        }
                        catch (System.Exception)
                        {
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        try
                        {
                            // ReplaceDecimalSeparator turns an empty field into "0", so a blank
                            // HDOP stores 0 rather than keeping the old value. GSA also writes
                            // HDOP, and whichever sentence came last wins.
                            FPosition.HDOP = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 1, 
                                        (iCursorPos - 1))));
                        }
                        catch (System.Exception)
                        {
                        }
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        try
                        {
                            // The field is converted twice, once to compare and once to store. A
                            // change sets bChangeAlt, which feeds both OnAltitudeChange and
                            // OnPosition3DChange.
                            if (!CompareFloats(FPosition.Altitude, Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                1, (iCursorPos - 1))))))
                            {
                                bChangeAlt = true;
                                FPosition.Altitude = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                            1, (iCursorPos - 1))));
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                        // These steps move past the altitude and then past its unit field, so the
                        // next field read is the geoid height.
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                        try
                        {
                            FPosition.Geo_Height = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                        1, (iCursorPos - 1))));
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    else
                    {
                        // GLL: latitude, N/S, longitude, E/W, UTC time, then a status letter.
                        // Latitude and longitude follow the same change and hemisphere rules as in
                        // GGA.
                        if (string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPGLL") == 0)
                        {
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            // Same parse and change test as in GGA.
                            if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                            {
                                if (((FPosition.Latitude_Degree != uLt_Degree) 
                                            || ((FPosition.Latitude_Minute != uLt_Minute) 
                                            || !CompareFloats(FPosition.Latitude_Second, dbLt_Second))))
                                {
                                    bChangeLatitude = true;
                                    FPosition.Latitude_Degree = uLt_Degree;
                                    FPosition.Latitude_Minute = uLt_Minute;
                                    FPosition.Latitude_Second = dbLt_Second;
                                }
                            }
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            if (((sTemp != null) 
                                        && (sTemp.Length > 0)))
                            {
                                if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "N") == 0))
                                {
                                    if ((FPosition.Latitude_Direction != TCardinalPoint.cpNorth))
                                    {
                                        if (((FPosition.Latitude_Degree > 0) 
                                                    || ((FPosition.Latitude_Minute > 0) 
                                                    || (FPosition.Latitude_Second > 0))))
                                        {
                                            bChangeLatitude = true;
                                        }
                                        FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                    }
                                }
                                else
                                {
                                    if ((FPosition.Latitude_Direction != TCardinalPoint.cpSouth))
                                    {
                                        if (((FPosition.Latitude_Degree > 0) 
                                                    || ((FPosition.Latitude_Minute > 0) 
                                                    || (FPosition.Latitude_Second > 0))))
                                        {
                                            bChangeLatitude = true;
                                        }
                                        FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                    }
                                }
                            }
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            // Same longitude handling as in GGA; an empty field keeps the stored
                            // value.
                            if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                            {
                                if (((FPosition.Longitude_Degree != uLt_Degree) 
                                            || ((FPosition.Longitude_Minute != uLt_Minute) 
                                            || !CompareFloats(FPosition.Longitude_Second, dbLt_Second))))
                                {
                                    bChangeLongitude = true;
                                    FPosition.Longitude_Degree = uLt_Degree;
                                    FPosition.Longitude_Minute = uLt_Minute;
                                    FPosition.Longitude_Second = dbLt_Second;
                                }
                            }
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            if (((sTemp != null) 
                                        && (sTemp.Length > 0)))
                            {
                                if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "E") == 0))
                                {
                                    if ((FPosition.Longitude_Direction != TCardinalPoint.cpEast))
                                    {
                                        if (((FPosition.Longitude_Degree > 0) 
                                                    || ((FPosition.Longitude_Minute > 0) 
                                                    || (FPosition.Longitude_Second > 0))))
                                        {
                                            bChangeLongitude = true;
                                        }
                                        FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                    }
                                }
                                else
                                {
                                    if ((FPosition.Longitude_Direction != TCardinalPoint.cpWest))
                                    {
                                        if (((FPosition.Longitude_Degree > 0) 
                                                    || ((FPosition.Longitude_Minute > 0) 
                                                    || (FPosition.Longitude_Second > 0))))
                                        {
                                            bChangeLongitude = true;
                                        }
                                        FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                    }
                                }
                            }
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            // In GLL the time comes after the position instead of first.
                            if (ExtractUTCTime(sTemp, ref dbUTC_Hour, ref dbUTC_Minute, ref dbUTC_Second, ref dbUTC_MSecond))
                            {
                                FPosition.Millisecond = dbUTC_MSecond;
                                FPosition.Second = dbUTC_Second;
                                FPosition.Minute = dbUTC_Minute;
                                FPosition.Hour = dbUTC_Hour;
                            }
                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                            // The status may be the last field, followed by '*'.
                            if ((iCursorPos == 0))
                            {
                                iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                            }
                            sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                            // Any status other than "A", including an empty one, marks no fix. "A"
                            // raises Fix to 1 only when it is 0, so a higher GGA fix quality is
                            // kept.
                            if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "A") != 0))
                            {
                                FPosition.Fix = 0;
                            }
                            else
                            {
                                if ((FPosition.Fix == 0))
                                {
                                    FPosition.Fix = 1;
                                }
                            }
                        }
                        else
                        {
                            // VTG: true course, "T", magnetic course, "M", speed in knots, "N",
                            // speed in km/h, "K". Each value is read, and then the unit letter
                            // after it is stepped over.
                            if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPVTG") == 0))
                            {
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                try
                                {
                                    // A change in the true course sets bChangeHeading; the
                                    // magnetic course read below raises nothing.
                                    if (!CompareFloats(FPosition.Heading, Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))))))
                                    {
                                        bChangeHeading = true;
                                        FPosition.Heading = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                    1, (iCursorPos - 1))));
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                                // Steps past the true course and its "T" field.
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                try
                                {
                                    FPosition.Magnetic_Heading = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                1, (iCursorPos - 1))));
                                }
                                catch (System.Exception)
                                {
                                }
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                try
                                {
                                    // Only the knots value decides bChangeSpeed. The km/h field is
                                    // read further down in the same call, before the events run,
                                    // so OnSpeedChange still reports this sentence's km/h value.
                                    if (!CompareFloats(FPosition.Speed_Knots, Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))))))
                                    {
                                        bChangeSpeed = true;
                                        FPosition.Speed_Knots = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                    1, (iCursorPos - 1))));
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                try
                                {
                                    // The km/h field is stored whether or not the knots value
                                    // changed.
                                    FPosition.Speed_KMH = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                1, (iCursorPos - 1))));
                                }
                                catch (System.Exception)
                                {
                                }
                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                            }
                            else
                            {
                                // RMC: UTC time, status, latitude, N/S, longitude, E/W, speed in
                                // knots, course, date, magnetic variation, and its E/W. One
                                // sentence updates position, speed, heading and date.
                                if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPRMC") == 0))
                                {
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    if (ExtractUTCTime(sTemp, ref dbUTC_Hour, ref dbUTC_Minute, ref dbUTC_Second, ref dbUTC_MSecond))
                                    {
                                        FPosition.Millisecond = dbUTC_MSecond;
                                        FPosition.Second = dbUTC_Second;
                                        FPosition.Minute = dbUTC_Minute;
                                        FPosition.Hour = dbUTC_Hour;
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    // Same status rule as in GLL: anything but "A" clears Fix.
                                    if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "A") != 0))
                                    {
                                        FPosition.Fix = 0;
                                    }
                                    else
                                    {
                                        if ((FPosition.Fix == 0))
                                        {
                                            FPosition.Fix = 1;
                                        }
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    // Same latitude parse and change test as in GGA.
                                    if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                                    {
                                        if (((FPosition.Latitude_Degree != uLt_Degree) 
                                                    || ((FPosition.Latitude_Minute != uLt_Minute) 
                                                    || !CompareFloats(FPosition.Latitude_Second, dbLt_Second))))
                                        {
                                            bChangeLatitude = true;
                                            FPosition.Latitude_Degree = uLt_Degree;
                                            FPosition.Latitude_Minute = uLt_Minute;
                                            FPosition.Latitude_Second = dbLt_Second;
                                        }
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    if (((sTemp != null) 
                                                && (sTemp.Length > 0)))
                                    {
                                        if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "N") == 0))
                                        {
                                            if ((FPosition.Latitude_Direction != TCardinalPoint.cpNorth))
                                            {
                                                if (((FPosition.Latitude_Degree > 0) 
                                                            || ((FPosition.Latitude_Minute > 0) 
                                                            || (FPosition.Latitude_Second > 0))))
                                                {
                                                    bChangeLatitude = true;
                                                }
                                                FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                            }
                                        }
                                        else
                                        {
                                            if ((FPosition.Latitude_Direction != TCardinalPoint.cpSouth))
                                            {
                                                if (((FPosition.Latitude_Degree > 0) 
                                                            || ((FPosition.Latitude_Minute > 0) 
                                                            || (FPosition.Latitude_Second > 0))))
                                                {
                                                    bChangeLatitude = true;
                                                }
                                                FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                            }
                                        }
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    // Same longitude parse and change test as in GGA.
                                    if (ExtractCoord(sTemp, ref uLt_Degree, ref uLt_Minute, ref dbLt_Second))
                                    {
                                        if (((FPosition.Longitude_Degree != uLt_Degree) 
                                                    || ((FPosition.Longitude_Minute != uLt_Minute) 
                                                    || !CompareFloats(FPosition.Longitude_Second, dbLt_Second))))
                                        {
                                            bChangeLongitude = true;
                                            FPosition.Longitude_Degree = uLt_Degree;
                                            FPosition.Longitude_Minute = uLt_Minute;
                                            FPosition.Longitude_Second = dbLt_Second;
                                        }
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    if (((sTemp != null) 
                                                && (sTemp.Length > 0)))
                                    {
                                        if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "E") == 0))
                                        {
                                            if ((FPosition.Longitude_Direction != TCardinalPoint.cpEast))
                                            {
                                                if (((FPosition.Longitude_Degree > 0) 
                                                            || ((FPosition.Longitude_Minute > 0) 
                                                            || (FPosition.Longitude_Second > 0))))
                                                {
                                                    bChangeLongitude = true;
                                                }
                                                FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                            }
                                        }
                                        else
                                        {
                                            if ((FPosition.Longitude_Direction != TCardinalPoint.cpWest))
                                            {
                                                if (((FPosition.Longitude_Degree > 0) 
                                                            || ((FPosition.Longitude_Minute > 0) 
                                                            || (FPosition.Longitude_Second > 0))))
                                                {
                                                    bChangeLongitude = true;
                                                }
                                                FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                            }
                                        }
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    try
                                    {
                                        // Speed_KMH is derived from knots here instead of being
                                        // read from a field: 5.397 knots / 0.5397 gives 10 km/h.
                                        // Both values are updated only when the knots value
                                        // changed.
                                        if (!CompareFloats(FPosition.Speed_Knots, Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))))))
                                        {
                                            bChangeSpeed = true;
                                            FPosition.Speed_Knots = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))));
                                            FPosition.Speed_KMH = (FPosition.Speed_Knots / 0.5397);
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    try
                                    {
                                        if (!CompareFloats(FPosition.Heading, Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))))))
                                        {
                                            bChangeHeading = true;
                                            FPosition.Heading = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))));
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    // RMC dates have six characters, "ddmmyy", and ExtractUTCDate
                                    // turns "yy" into 20yy.
                                    if (ExtractUTCDate(sTemp, ref uYear, ref uMonth, ref uDay))
                                    {
                                        FPosition.Year = uYear;
                                        FPosition.Month = uMonth;
                                        FPosition.Day = uDay;
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    try
                                    {
                                        // The variation is stored as given; its direction goes to
                                        // Declination below.
                                        FPosition.Magnetic_Variation = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                    1, (iCursorPos - 1))));
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                    // Before NMEA 2.3 the direction is the last field, followed by '*'.
                                    if ((iCursorPos == 0))
                                    {
                                        iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                    }
                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                    if (((sTemp != null) 
                                                && (sTemp.Length > 0)))
                                    {
                                        // Only "E" gives east; any other non-empty letter gives
                                        // west, and an empty field keeps the old declination.
                                        if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "E") == 0))
                                        {
                                            FPosition.Declination = TCardinalPoint.cpEast;
                                        }
                                        else
                                        {
                                            FPosition.Declination = TCardinalPoint.cpWest;
                                        }
                                    }
                                }
                                else
                                {
                                    // GSA: selection mode, fix type, twelve satellite ID slots,
                                    // then PDOP, HDOP and VDOP. The IDs are stepped over; only the
                                    // two mode values and the three DOP values are stored.
                                    if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPGSA") == 0))
                                    {
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        sComp_Arr = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                        // Exactly "M" gives Mode1 2; this test is case-sensitive,
                                        // unlike the other letter tests. Anything else, including
                                        // "A" or an empty field, gives 1.
                                        if ((string.CompareOrdinal(sComp_Arr, "M") == 0))
                                        {
                                            FPosition.Mode1 = 2;
                                        }
                                        else
                                        {
                                            FPosition.Mode1 = 1;
                                        }
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        try
                                        {
                                            // Mode2 keeps its previous value when the field is
                                            // empty or not a number.
                                            FPosition.Mode2 = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 1, 
                                                        (iCursorPos - 1)))));
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                        // Thirteen skip steps: the first moves past the fix-type
                                        // field, and the next twelve move past the satellite ID
                                        // slots, which are present even when empty. The comma
                                        // found after the last step ends the PDOP field.
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        try
                                        {
                                            FPosition.PDOP = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))));
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        try
                                        {
                                            FPosition.HDOP = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))));
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                        // VDOP is normally the last field before '*', so the
                                        // search falls back to the star when no comma is left.
                                        if ((iCursorPos == 0))
                                        {
                                            iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                        }
                                        try
                                        {
                                            FPosition.VDOP = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                        1, (iCursorPos - 1))));
                                        }
                                        catch (System.Exception)
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // MSS: signal strength, SNR, beacon frequency and beacon
                                        // bit rate, stored in FReceiverStatus. No event is raised
                                        // for them.
                                        if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPMSS") == 0))
                                        {
                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                            try
                                            {
                                                // If a conversion throws, the field keeps its
                                                // previous content.
                                                FReceiverStatus.SignalStrength = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))));
                                            }
                                            catch (System.Exception)
                                            {
                                            }
                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                            try
                                            {
                                                FReceiverStatus.SNR = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))));
                                            }
                                            catch (System.Exception)
                                            {
                                            }
                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                            try
                                            {
                                                FReceiverStatus.Frequency = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))));
                                            }
                                            catch (System.Exception)
                                            {
                                            }
                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                            // The data rate may be the last field, followed by '*'.
                                            if ((iCursorPos == 0))
                                            {
                                                iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                            }
                                            try
                                            {
                                                FReceiverStatus.DataRate = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                            1, (iCursorPos - 1))));
                                            }
                                            catch (System.Exception)
                                            {
                                            }
                                        }
                                        else
                                        {
                                            // BWC: UTC time, waypoint latitude, N/S, longitude,
                                            // E/W, true bearing, "T", magnetic bearing, "M",
                                            // distance, "N", waypoint ID. The time and the
                                            // waypoint position are stepped over without being
                                            // stored.
                                            if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPBWC") == 0))
                                            {
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                // Six skip steps pass the header and the five time
                                                // and waypoint-position fields; the comma found
                                                // after them ends the true bearing field.
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                try
                                                {
                                                    // The bearings and the range go into the same
                                                    // FNavigationInfo fields that RMB writes, so the
                                                    // last sentence of either type wins.
                                                    FNavigationInfo.TrueBearingToDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                1, (iCursorPos - 1))));
                                                }
                                                catch (System.Exception)
                                                {
                                                }
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                try
                                                {
                                                    FNavigationInfo.MagneticBearingToDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                1, (iCursorPos - 1))));
                                                }
                                                catch (System.Exception)
                                                {
                                                }
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                try
                                                {
                                                    FNavigationInfo.RangeToDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                1, (iCursorPos - 1))));
                                                }
                                                catch (System.Exception)
                                                {
                                                }
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                if ((iCursorPos == 0))
                                                {
                                                    iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                                }
                                                // The waypoint ID is stored as text, so an empty
                                                // field clears the stored name.
                                                FNavigationInfo.Destination = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                            }
                                            else
                                            {
                                                // RMB: status, cross-track error, direction to
                                                // steer, origin ID, destination ID, destination
                                                // latitude, N/S, longitude, E/W, range, true
                                                // bearing, closing velocity, arrival flag. The
                                                // status field is stepped over.
                                                if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPRMB") == 0))
                                                {
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    try
                                                    {
                                                        // Only the size of the error is stored here; the
                                                        // side comes from the direction field that follows.
                                                        FNavigationInfo.CrossTrackError = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                    1, (iCursorPos - 1))));
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    sNav_Dir = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                    // "L" or "R", in either case, picks a side; any
                                                    // other text, including an empty field, means steer
                                                    // straight ahead.
                                                    if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sNav_Dir), "L") == 0))
                                                    {
                                                        FNavigationInfo.DirectionToSteer = TDirection.dirLeft;
                                                    }
                                                    else
                                                    {
                                                        if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sNav_Dir), "R") == 0))
                                                        {
                                                            FNavigationInfo.DirectionToSteer = TDirection.dirRight;
                                                        }
                                                        else
                                                        {
                                                            FNavigationInfo.DirectionToSteer = TDirection.dirForward;
                                                        }
                                                    }
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    // Origin and destination IDs are stored as text, so
                                                    // empty fields clear them.
                                                    FNavigationInfo.Origin = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    FNavigationInfo.Destination = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                    // The destination name also becomes the waypoint
                                                    // named in OnArrival. RMB carries no arrival radius,
                                                    // so the distance passed stays 0.0.
                                                    sNav_Warning = FNavigationInfo.Destination;
                                                    // Five skip steps pass the destination ID and the
                                                    // destination's latitude, N/S, longitude and E/W
                                                    // fields; the comma found last ends the range field.
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    try
                                                    {
                                                        // Range, bearing and closing velocity each keep
                                                        // their previous value if conversion throws.
                                                        FNavigationInfo.RangeToDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                    1, (iCursorPos - 1))));
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    try
                                                    {
                                                        FNavigationInfo.TrueBearingToDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                    1, (iCursorPos - 1))));
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    try
                                                    {
                                                        FNavigationInfo.VelocityTowardsDestination = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                    1, (iCursorPos - 1))));
                                                    }
                                                    catch (System.Exception)
                                                    {
                                                    }
                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                    if ((iCursorPos == 0))
                                                    {
                                                        iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                                    }
                                                    sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                    // An arrival flag of "A" sets bArrival, so OnArrival
                                                    // fires for each RMB sentence that reports arrival,
                                                    // not just the first one.
                                                    if ((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), "A") == 0))
                                                    {
                                                        bArrival = true;
                                                    }
                                                }
                                                else
                                                {
                                                    // AAM: arrival-circle-entered flag,
                                                    // perpendicular-passed flag, circle radius, radius
                                                    // unit, waypoint ID.
                                                    if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPAAM") == 0))
                                                    {
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        sComp_Arr = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        sWarn_Sentence = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        try
                                                        {
                                                            // Unlike most fields, a failed radius is reset to
                                                            // 0.0, because the value only lives for this call.
                                                            dbNav_Distance = Borland.Vcl.SysUtils.Unit.StrToFloat(ReplaceDecimalSeparator(SafeCopy(strTemp_Position, 
                                                                        1, (iCursorPos - 1))));
                                                        }
                                                        catch (System.Exception)
                                                        {
                                                            dbNav_Distance = 0.0;
                                                        }
                                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        sTemp = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                        strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                        iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                        if ((iCursorPos == 0))
                                                        {
                                                            iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                                        }
                                                        sNav_Warning = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                        // Arrival needs both flags to be "A" and the radius
                                                        // unit to be "N", each compared without regard to
                                                        // case. With any other unit letter no event is
                                                        // raised, even when both flags are set.
                                                        if ((((string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sComp_Arr), "A") == 0) 
                                                                    && (string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sWarn_Sentence), 
                                                                        "A") == 0)) 
                                                                    && (string.CompareOrdinal(Borland.Vcl.SysUtils.Unit.UpperCase(sTemp), 
                                                                        "N") == 0)))
                                                        {
                                                            bArrival = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // GSV: total message count, this message's number,
                                                        // satellites in view, then up to four groups of PRN,
                                                        // elevation, azimuth and SNR. The list of TSatellite
                                                        // objects is rebuilt across the messages of one
                                                        // cycle.
                                                        if ((string.CompareOrdinal(SafeCopy(strTemp_Position, 1, 6), "$GPGSV") == 0))
                                                        {
                                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                            // Kept as text, because the end-of-cycle test below
                                                            // compares it with the message number as strings.
                                                            sSat_Count = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                            sSatList = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                            try
                                                            {
                                                                // Message number 1 starts a new cycle: every stored
                                                                // satellite object is freed and the list is emptied,
                                                                // and satellites from the later messages are
                                                                // appended to it. References taken from
                                                                // GetSatellites before this point no longer refer to
                                                                // live objects.
                                                                if ((Borland.Vcl.SysUtils.Unit.StrToInt(sSatList) == 1))
                                                                {
                                                                    // The objects are freed one by one before Clear,
                                                                    // because Clear only removes the references from the
                                                                    // list.
                                                                    for (int i = 0; (i <= (FPosition.Satellites.Count - 1)); i += 1)
                                                                    {
                                                                        ((TSatellite)(FPosition.Satellites.get_Items(i))).Free();
                                                                    }
                                                                    FPosition.Satellites.Clear();
                                                                }
                                                            }
                                                            catch (System.Exception)
                                                            {
                                                                // A message number that is not an integer ends the
                                                                // whole method here, so no satellites are added for
                                                                // this sentence.
                                                                return;
                                                            }
                                                            strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                            iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                            sWarn_Sentence = SafeCopy(strTemp_Position, 1, (iCursorPos - 1));
                                                            try
                                                            {
                                                                strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                                // Each satellite group needs at least three commas
                                                                // from its start onward. Example: "12,40,083,46*hh"
                                                                // has three, so it is parsed with the SNR cut at
                                                                // '*'. What remains afterward is "hh", which has no
                                                                // comma, so the loop ends.
                                                                while ((CommasCount(strTemp_Position) >= 3))
                                                                {
                                                                    // A new object is made for each group and added to
                                                                    // the list even when its fields fail to parse;
                                                                    // failed fields become 0.
                                                                    Sat = new TSatellite();
                                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                                    try
                                                                    {
                                                                        Sat.PseudoRandomCode = Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 1, 
                                                                                (iCursorPos - 1)));
                                                                    }
                                                                    catch (System.Exception)
                                                                    {
                                                                        Sat.PseudoRandomCode = 0;
                                                                    }
                                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                                    try
                                                                    {
                                                                        Sat.Elevation = Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 1, 
                                                                                (iCursorPos - 1)));
                                                                    }
                                                                    catch (System.Exception)
                                                                    {
                                                                        Sat.Elevation = 0;
                                                                    }
                                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                                    try
                                                                    {
                                                                        Sat.Azimuth = Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 1, 
                                                                                (iCursorPos - 1)));
                                                                    }
                                                                    catch (System.Exception)
                                                                    {
                                                                        Sat.Azimuth = 0;
                                                                    }
                                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                                    iCursorPos = SystemUnit.Pos(",", strTemp_Position);
                                                                    // Only the fourth field of the last group ends at
                                                                    // '*' instead of at a comma.
                                                                    if ((iCursorPos == 0))
                                                                    {
                                                                        iCursorPos = SystemUnit.Pos("*", strTemp_Position);
                                                                    }
                                                                    try
                                                                    {
                                                                        Sat.SignalToNoiseRatio = Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strTemp_Position, 
                                                                                1, (iCursorPos - 1)));
                                                                    }
                                                                    catch (System.Exception)
                                                                    {
                                                                        Sat.SignalToNoiseRatio = 0;
                                                                    }
                                                                    FPosition.Satellites.Add(Sat);
                                                                    // Fires once per group, right after the satellite is
                                                                    // added, so a handler sees the list growing.
                                                                    if ((FOnSatelliteReceive != null))
                                                                    {
                                                                        FOnSatelliteReceive(this, Sat);
                                                                    }
                                                                    strTemp_Position = SafeCopy(strTemp_Position, (iCursorPos + 1), (((strTemp_Position != null) ? strTemp_Position.Length : 0) - iCursorPos));
                                                                }
                                                                // Fires only on the last message of a cycle, when
                                                                // the message number equals the total, and only if
                                                                // the list holds satellites.
                                                                if (((string.CompareOrdinal(sSatList, "") != 0) 
                                                                            && ((string.CompareOrdinal(sSatList, sSat_Count) == 0) 
                                                                            && ((FPosition.Satellites.Count > 0) 
                                                                            && (FOnSatellitesReceive != null)))))
                                                                {
                                                                    FOnSatellitesReceive(this);
                                                                }
                                                            }
                                                            catch (System.Exception)
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Events are raised only after all fields are stored, so every handler reads the
                // updated state through the getters. The order is 2D, 3D, latitude, longitude,
                // altitude, speed, heading, arrival. An exception from any handler is caught below
                // and skips the events after it.
                if (((bChangeLatitude 
                            || bChangeLongitude) 
                            && (FOn2DPositionChange != null)))
                {
                    // Both coordinates are passed as signed decimal degrees from
                    // DMSToDecimalDegrees, south and east negative, even when only one of them
                    // changed.
                    FOn2DPositionChange(this, DMSToDecimalDegrees(GetLatitudeDegree(), GetLatitudeMinute(), GetLatitudeSecond(), GetLatitudeDirection()), 
                            DMSToDecimalDegrees(GetLongitudeDegree(), GetLongitudeMinute(), GetLongitudeSecond(), GetLongitudeDirection()));
                }
                // The 3D event also fires for a change in altitude alone.
                if ((bChangeLatitude 
                            || (bChangeLongitude 
                            || bChangeAlt)))
                {
                    if ((FOn3DPositionChange != null))
                    {
                        FOn3DPositionChange(this, DMSToDecimalDegrees(GetLatitudeDegree(), GetLatitudeMinute(), GetLatitudeSecond(), GetLatitudeDirection()), 
                                DMSToDecimalDegrees(GetLongitudeDegree(), GetLongitudeMinute(), GetLongitudeSecond(), GetLongitudeDirection()), 
                                GetAltitude());
                    }
                }
                if (((bChangeLatitude) 
                            && (FOnLatitudeChange != null)))
                {
                    FOnLatitudeChange(this, GetLatitudeDegree(), GetLatitudeMinute(), GetLatitudeSecond(), GetLatitudeDirection());
                }
                if (((bChangeLongitude) 
                            && (FOnLongitudeChange != null)))
                {
                    FOnLongitudeChange(this, GetLongitudeDegree(), GetLongitudeMinute(), GetLongitudeSecond(), GetLongitudeDirection());
                }
                if (((bChangeAlt) 
                            && (FOnAltitudeChange != null)))
                {
                    FOnAltitudeChange(this, GetAltitude());
                }
                if (((bChangeSpeed) 
                            && (FOnSpeedChange != null)))
                {
                    FOnSpeedChange(this, GetSpeed_KMH());
                }
                if (((bChangeHeading) 
                            && (FOnHeadingChange != null)))
                {
                    FOnHeadingChange(this, GetHeading());
                }
                if (((bArrival) 
                            && (FOnArrival != null)))
                {
                    // sNav_Warning holds the RMB destination or the AAM waypoint ID;
                    // dbNav_Distance holds the AAM radius, or 0.0 for RMB.
                    FOnArrival(this, sNav_Warning, dbNav_Distance);
                }
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Splits an NMEA "dddmm.mmmm" coordinate into degrees, whole minutes and seconds. The
        /// digits after the point are a fraction of a minute and are turned into seconds: "038"
        /// gives 38 × 60 / 10³ = 2.28. Before the point, the last two digits are minutes and the
        /// rest are degrees. Returns false if any part fails to parse, including an empty field.
        /// lSecond may already have been written by then, so callers use the outputs only on true.
        /// </summary>
        internal bool ExtractCoord(string strLt, ref ushort lDegree, ref ushort lMinute, [Borland.Delphi.System.Extended()] ref double lSecond)
        {
            int iMin = 0;
            bool Result = true;
            try
            {
                iMin = SystemUnit.Pos(".", strLt);
                string sTemp;
                // Only a point after at least one digit splits off a fraction. With no point the
                // seconds are 0. A leading point stays in the text, so the integer parse below
                // throws and the result is false.
                if (((iMin - 1) > 0))
                {
                    sTemp = SafeCopy(strLt, (iMin + 1), (((strLt != null) ? strLt.Length : 0) - iMin));
                    strLt = SafeCopy(strLt, 1, (iMin - 1));
                }
                else
                {
                    sTemp = "";
                }
                if (((sTemp != null) 
                            && (sTemp.Length > 0)))
                {
                    // Power returns a floating value, so this is not integer division. Trailing
                    // zeros change nothing: "03800" gives 3800 × 60 / 100000 = 2.28.
                    lSecond = ((Borland.Vcl.SysUtils.Unit.StrToInt(sTemp)
                                * 60) 
                                / Borland.Vcl.Math.Unit.Power(10, ((sTemp != null) ? sTemp.Length : 0)));
                }
                else
                {
                    lSecond = 0.0;
                }
                // With three or more digits, minutes are the last two and degrees the rest, so
                // "4807" gives 48 and 7. With one or two digits the whole number is minutes and
                // degrees are 0.
                if (((strLt != null) 
                            && (strLt.Length > 2)))
                {
                    lMinute = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strLt, (((strLt != null) ? strLt.Length : 0) - 1), 2))));
                    lDegree = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strLt, 1, (((strLt != null) ? strLt.Length : 0) - 2)))));
                }
                else
                {
                    lMinute = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(strLt)));
                    lDegree = 0;
                }
            }
            catch (System.Exception)
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Splits "hhmmss.ss" into its parts. "123519.25" gives 12, 35, 19, and 250 in uMSecond,
        /// which holds the fraction in milliseconds. Shorter strings are
        /// read from the right: four or three digits as mmss, two or fewer as seconds. An empty
        /// string gives false.
        /// </summary>
        internal bool ExtractUTCTime(string strUTC, ref ushort uHour, ref ushort uMinute, ref ushort uSecond, ref ushort uMSecond)
        {
            int iMin = 0;
            bool Result = true;
            try
            {
                iMin = SystemUnit.Pos(".", strUTC);
                string sTemp;
                // A point in first place is not split off. It stays in the text, a StrToInt below
                // throws, and the result is false.
                if ((iMin > 1))
                {
                    sTemp = SafeCopy(strUTC, (iMin + 1), (((strUTC != null) ? strUTC.Length : 0) - iMin));
                    strUTC = SafeCopy(strUTC, 1, (iMin - 1));
                }
                else
                {
                    sTemp = "";
                }
                if ((((sTemp != null) ? sTemp.Length : 0) > 0))
                {
                    // The fraction is padded or cut to three digits, so ".5" is 500 ms.
                    uMSecond = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy((sTemp + "00"), 1, 3))));
                }
                else
                {
                    uMSecond = 0;
                }
                // The outputs are written one at a time, so a failure part way through leaves some
                // of them already changed; callers copy them only when the result is true.
                if ((((strUTC != null) ? strUTC.Length : 0) > 4))
                {
                    uSecond = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strUTC, (((strUTC != null) ? strUTC.Length : 0) - 1), 2))));
                    uMinute = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strUTC, (((strUTC != null) ? strUTC.Length : 0) - 3), 2))));
                    uHour = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strUTC, 1, (((strUTC != null) ? strUTC.Length : 0) - 4)))));
                }
                else
                {
                    if ((((strUTC != null) ? strUTC.Length : 0) > 2))
                    {
                        uSecond = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strUTC, (((strUTC != null) ? strUTC.Length : 0) - 1), 2))));
                        uMinute = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strUTC, 1, (((strUTC != null) ? strUTC.Length : 0) - 2)))));
                        uHour = 0;
                    }
                    else
                    {
                        uSecond = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(strUTC)));
                        uMinute = 0;
                        uHour = 0;
                    }
                }
            }
            catch (System.Exception)
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Reads a date whose last four or last two characters are the year. With seven or more
        /// characters, the year is the last four, the month the two before them, and the day the
        /// rest ("ddmmyyyy"). With five or six characters, the year is "20" plus the last two, the
        /// month the two before them, and the day the rest ("ddmmyy"). Four or fewer characters
        /// give false, as does any part that is not a number.
        /// </summary>
        internal bool ExtractUTCDate(string strDate, ref ushort dYear, ref ushort dMonth, ref ushort dDay)
        {
            bool Result = true;
            try
            {
                if ((((strDate != null) ? strDate.Length : 0) > 6))
                {
                    dYear = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strDate, (((strDate != null) ? strDate.Length : 0) - 3), 4))));
                    dMonth = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strDate, (((strDate != null) ? strDate.Length : 0) - 5), 2))));
                    dDay = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strDate, 1, (((strDate != null) ? strDate.Length : 0) - 6)))));
                }
                else
                {
                    if ((((strDate != null) ? strDate.Length : 0) > 4))
                    {
                        // A two-digit year is always placed in the 2000s: "yy" becomes 20yy.
                        dYear = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(("20" + SafeCopy(strDate, (((strDate != null) ? strDate.Length : 0) - 1), 2)))));
                        dMonth = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strDate, (((strDate != null) ? strDate.Length : 0) - 3), 2))));
                        dDay = ((ushort)(Borland.Vcl.SysUtils.Unit.StrToInt(SafeCopy(strDate, 1, (((strDate != null) ? strDate.Length : 0) - 4)))));
                    }
                    else
                    {
                        Result = false;
                    }
                }
            }
            catch (System.Exception)
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Checks the "*hh" suffix: the hex number after '*' must equal the XOR of every character
        /// between '$' and '*'. The '*' must come after the first character. A missing '*', an
        /// empty or non-hex suffix, or a body too short to checksum all give false instead of an
        /// exception.
        /// </summary>
        internal bool CheckSumOk(string strNMEA)
        {
            bool Result;
            try
            {
                string sTemp = strNMEA;
                int iPos = SystemUnit.Pos("*", sTemp);
                if (((iPos - 1) > 0))
                {
                    string sStrCheckSum = SafeCopy(sTemp, (iPos + 1), (((sTemp != null) ? sTemp.Length : 0) - iPos));
                    sTemp = SafeCopy(sTemp, 1, (iPos - 1));
                    // StrToInt reads a leading '$' as hexadecimal, so "*4F" becomes "$4F", which
                    // is 79. The suffix is everything after '*', so any trailing text makes the
                    // conversion throw and the check fail.
                    if ((GetNMEACheckSum(sTemp) == Borland.Vcl.SysUtils.Unit.StrToInt(("$" + sStrCheckSum))))
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                }
                else
                {
                    Result = false;
                }
            }
            catch (System.Exception)
            {
                Result = false;
            }
            return Result;
        }
        
        /// <summary>
        /// Runs one feed through the pipeline: ExtractCommands splits and filters, then each kept
        /// sentence goes to ExtractPosition in arrival order, so a later sentence overwrites values
        /// set by an earlier one. The list is freed in finally even if parsing throws.
        /// </summary>
        internal void ParseNMEA(string strNMEA)
        {
            TStringList CR;
            int I;
            CR = ExtractCommands(strNMEA);
            try
            {
                I = 0;
                // With an empty list LastIndex is -1, and the loop body never runs.
                int LastIndex = (CR.Count - 1);
                if ((I <= LastIndex))
                {
                    do
                    {
                        ExtractPosition(CR.get_Strings(I));
                        I = (I + 1);
                    }
                    while ((I != (LastIndex + 1)));
                }
            }
            finally
            {
                CR.Free();
            }
        }
        
        /// <summary>
        /// Appends one line, made of the local date, the time and the sentence, to NMEA.log in the
        /// executable's folder. The writer is opened and closed for every line. I/O and access
        /// errors are dropped, so a locked or read-only log does not interrupt parsing.
        /// </summary>
        internal void WriteLog(string str)
        {
            System.IO.StreamWriter NMEALog = null;
            string LogFileName = (Borland.Vcl.SysUtils.Unit.ExtractFileDir(Borland.Vcl.Forms.Unit.Application.ExeName) 
                                + "\\NMEA.log");
            try
            {
                // 
                // is there a log?
                // 
                if (Borland.Vcl.SysUtils.Unit.FileExists(LogFileName))
                {
                    // yes, so append to it
                    NMEALog = new System.IO.StreamWriter(LogFileName, true);
                }
                else
                {
                    // no, so create it
                    NMEALog = new System.IO.StreamWriter(LogFileName, false);
                }
                // 
                // write string into the logfile
                // 
                NMEALog.WriteLine((Borland.Vcl.SysUtils.Unit.DateToStr(Borland.Vcl.SysUtils.Unit.Date()) 
                                    + " " + Borland.Vcl.SysUtils.Unit.TimeToStr(Borland.Vcl.SysUtils.Unit.Time()) 
                                    + " " 
                                    + str));
            }
            catch (System.IO.IOException)
            {
            }
            catch (System.UnauthorizedAccessException)
            {
            }
            finally
            {
                // 
                // close the log
                // 
                if ((NMEALog != null))
                {
                    // Close runs in finally, so the file is released even when WriteLine fails.
                    NMEALog.Close();
                }
            }
        }
        
        /// <summary>
        /// Floored remainder y - x·floor(y/x). For positive x it lands in [0, x) even for negative
        /// y, unlike a truncating remainder. Example: y = -π/2 and x = 2π give floor(-0.25) = -1
        /// and a result of 3π/2. Bearing uses it to map ArcTan2's -π..π output onto 0..2π.
        /// </summary>
        internal double FloatMod([Borland.Delphi.System.Extended()] double y, [Borland.Delphi.System.Extended()] double x)
        {
            double Result = 0;
            Result = (y - (x * Borland.Vcl.Math.Unit.Floor((y / x))));
            return Result;
        }
        
        /// <summary>
        /// Makes an NMEA number parseable by StrToFloat under the current locale by replacing '.'
        /// with the locale decimal separator. Only the digits 0 to 9, '.' and a leading minus sign
        /// survive. Any other character makes the whole result "0". An empty or null input
        /// also gives "0". Numeric fields other than a lone "-" therefore never throw and never
        /// stay unchanged: a blank field becomes 0.
        /// </summary>
        internal string ReplaceDecimalSeparator(string s)
        {
            string Result = "";
            int I;
            I = 1;
            int Len = ((s != null) ? s.Length : 0);
            if ((I <= Len))
            {
                do
                {
                    if ((s[I - 1] == '.'))
                    {
                        // DecimalSeparator is the current locale's character. Where it is a comma,
                        // "12.5" becomes "12,5", which StrToFloat then accepts.
                        Result = (Result + Borland.Vcl.SysUtils.Unit.DecimalSeparator);
                    }
                    else
                    {
                        // ':' is the character right after '9', so this is the range '0' to '9';
                        // a '-' passes in first place.
                        if ((((s[I - 1] >= '0') 
                                    && (s[I - 1] < ':'))) 
                                    || ((s[I - 1] == '-') 
                                    && (I == 1)))
                        {
                            Result = (Result + s[I - 1]);
                        }
                        else
                        {
                            Result = "0";
                            break;
                        }
                    }
                    I = (I + 1);
                }
                while ((I != (Len + 1)));
            }
            if ((string.CompareOrdinal(Result, "") == 0))
            {
                Result = "0";
            }
            return Result;
        }
        
        /// <summary>
        /// A 1-based copy that never throws and never returns part of a range. The whole range
        /// nStart..nStart+nLength-1 must fit inside the text, otherwise "" is returned. Example:
        /// SafeCopy("$GPGGA", 1, 6) is "$GPGGA", but SafeCopy("$GP", 1, 6) is "", not "$GP". A zero
        /// or negative start or length, or a null text, also gives "".
        /// </summary>
        internal string SafeCopy(string strText, int nStart, int nLength)
        {
            if (((nStart > 0) 
                        && ((nLength > 0) 
                        && ((nStart + nLength - 1) <= ((strText != null) ? strText.Length : 0)))))
            {
                // Substring is 0-based, hence nStart - 1.
                return strText.Substring((nStart - 1), nLength);
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Exact equality with no tolerance. It is used for change detection, so the smallest
        /// difference in a parsed value raises the matching event.
        /// </summary>
        internal bool CompareFloats([Borland.Delphi.System.Extended()] double Value1, [Borland.Delphi.System.Extended()] double Value2)
        {
            if ((Value1 == Value2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Counts commas in the string; null or empty gives 0. The GSV loop uses it to tell whether
        /// a full satellite group is still ahead.
        /// </summary>
        internal int CommasCount(string str)
        {
            int I;
            int Result = 0;
            I = 1;
            int Len = ((str != null) ? str.Length : 0);
            if ((I <= Len))
            {
                do
                {
                    if ((str[I - 1] == ','))
                    {
                        Result = (Result + 1);
                    }
                    I = (I + 1);
                }
                while ((I != (Len + 1)));
            }
            return Result;
        }
        
        /// <summary>
        /// True when a top-level window with the given class name exists, whatever its title, since
        /// a null title matches any. DoRegistrationCheck uses it.
        /// </summary>
        internal bool RunningInTheIDE()
        {
            bool Result;
            Result = (Borland.Vcl.Windows.Unit.FindWindow("TAppBuilder", null) != 0);
            return Result;
        }
        
        /// <summary>
        /// Runs at the end of the constructor. Outside design mode, while FRegistered is false, it
        /// beeps and shows an information message. If RunningInTheIDE then finds no such window, it
        /// shows a second message and asks the application to terminate.
        /// </summary>
        internal void DoRegistrationCheck()
        {
            // ComponentState is a set of flags; csDesigning is tested with a bit mask, so the
            // other state flags do not matter.
            if (((((int)(Borland.Vcl.Classes.TComponentHelper.get_ComponentState(this))) 
                        & ((int)(Borland.Vcl.Classes.TComponentState.csDesigning))) == 0)
                        && !FRegistered)
            {
                Borland.Vcl.SysUtils.Unit.Beep();
                Borland.Vcl.Dialogs.Unit.MessageDlg(@"AlroTec - Demo version by Pelnotix Soft.", Borland.Vcl.Dialogs.TMsgDlgType.mtInformation, 
                        Borland.Vcl.Dialogs.TMsgDlgButtons.mbOK, 0);
                if (!RunningInTheIDE())
                {
                    Borland.Vcl.Dialogs.Unit.MessageDlg(@"AlroTec - Demo version runs only with Delphi or C++Builder IDE.", Borland.Vcl.Dialogs.TMsgDlgType.mtInformation, 
                            Borland.Vcl.Dialogs.TMsgDlgButtons.mbOK, 0);
                    Borland.Vcl.Forms.Unit.Application.Terminate();
                }
            }
        }
        
        /// <summary>
        /// When true (the constructor default), IsValidCommand rejects any sentence whose checksum
        /// is missing or wrong; when false, checksums are ignored.
        /// </summary>
        protected internal bool ForceCheckSum
        {
            get
            {
                return FForceCheckSum;
            }
            set
            {
                FForceCheckSum = value;
            }
        }
        
        /// <summary>
        /// When true, each sentence that passes IsValidCommand is appended to the log by WriteLog;
        /// off by default.
        /// </summary>
        protected internal bool NMEALog
        {
            get
            {
                return FNMEALog;
            }
            set
            {
                FNMEALog = value;
            }
        }
        
        /// <summary>
        /// Flag set of the sentence types IsValidCommand lets through; the constructor sets all
        /// eleven. A type removed here is dropped before parsing, so its values and events stop
        /// updating.
        /// </summary>
        protected internal TNMEACommands Commands
        {
            get
            {
                return FCommands;
            }
            set
            {
                FCommands = value;
            }
        }
        
        /// <summary>
        /// The accessors are Synchronized, so reading and writing the handler lock on this
        /// instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TNotifyEvent get_OnReceive()
        {
            return FOnReceive;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnReceive(TNotifyEvent Value)
        {
            FOnReceive = Value;
        }
        
        /// <summary>
        /// Raised by FeedGPSReceiver once per feed, after all sentences in it have been parsed and
        /// their events raised, even when nothing in the feed was valid.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TNotifyEvent OnReceive
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // add replaces any existing handler instead of combining with it, so the event
                // holds at most one subscriber and the last add wins.
                set_OnReceive(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // remove clears the handler only when the same delegate is passed; passing any
                // other delegate does nothing.
                if ((((object)get_OnReceive()) == ((object)value)))
                {
                    set_OnReceive(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TPositionChangeEvent get_OnLatitudeChange()
        {
            return FOnLatitudeChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnLatitudeChange(TPositionChangeEvent Value)
        {
            FOnLatitudeChange = Value;
        }
        
        /// <summary>
        /// Raised after a sentence changed the latitude's degree, minute or second, or flipped its
        /// hemisphere while it was non-zero. Passes the stored parts and direction.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TPositionChangeEvent OnLatitudeChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnLatitudeChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnLatitudeChange()) == ((object)value)))
                {
                    set_OnLatitudeChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TPositionChangeEvent get_OnLongitudeChange()
        {
            return FOnLongitudeChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnLongitudeChange(TPositionChangeEvent Value)
        {
            FOnLongitudeChange = Value;
        }
        
        /// <summary>
        /// Raised under the same rules as OnLatitudeChange, for longitude.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TPositionChangeEvent OnLongitudeChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnLongitudeChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnLongitudeChange()) == ((object)value)))
                {
                    set_OnLongitudeChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TParamChangeEvent get_OnAltitudeChange()
        {
            return FOnAltitudeChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnAltitudeChange(TParamChangeEvent Value)
        {
            FOnAltitudeChange = Value;
        }
        
        /// <summary>
        /// Raised after a GGA sentence carries an altitude different from the stored one; passes
        /// the new altitude.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TParamChangeEvent OnAltitudeChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnAltitudeChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnAltitudeChange()) == ((object)value)))
                {
                    set_OnAltitudeChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TParamChangeEvent get_OnSpeedChange()
        {
            return FOnSpeedChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnSpeedChange(TParamChangeEvent Value)
        {
            FOnSpeedChange = Value;
        }
        
        /// <summary>
        /// Raised when the knots value from VTG or RMC changes, but the handler receives the km/h
        /// value.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TParamChangeEvent OnSpeedChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnSpeedChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnSpeedChange()) == ((object)value)))
                {
                    set_OnSpeedChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TParamChangeEvent get_OnHeadingChange()
        {
            return FOnHeadingChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnHeadingChange(TParamChangeEvent Value)
        {
            FOnHeadingChange = Value;
        }
        
        /// <summary>
        /// Raised when the true course from VTG or RMC changes.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TParamChangeEvent OnHeadingChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnHeadingChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnHeadingChange()) == ((object)value)))
                {
                    set_OnHeadingChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TShortPositionChangeEvent get_OnPosition2DChange()
        {
            return FOn2DPositionChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnPosition2DChange(TShortPositionChangeEvent Value)
        {
            FOn2DPositionChange = Value;
        }
        
        /// <summary>
        /// Raised when latitude or longitude changed; receives both as signed decimal degrees.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TShortPositionChangeEvent OnPosition2DChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnPosition2DChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnPosition2DChange()) == ((object)value)))
                {
                    set_OnPosition2DChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TShortPosition3DChangeEvent get_OnPosition3DChange()
        {
            return FOn3DPositionChange;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnPosition3DChange(TShortPosition3DChangeEvent Value)
        {
            FOn3DPositionChange = Value;
        }
        
        /// <summary>
        /// Raised when latitude, longitude or altitude changed; receives both coordinates in
        /// decimal degrees and the altitude.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TShortPosition3DChangeEvent OnPosition3DChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnPosition3DChange(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnPosition3DChange()) == ((object)value)))
                {
                    set_OnPosition3DChange(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TSatelliteReceiveEvent get_OnSatelliteReceive()
        {
            return FOnSatelliteReceive;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnSatelliteReceive(TSatelliteReceiveEvent Value)
        {
            FOnSatelliteReceive = Value;
        }
        
        /// <summary>
        /// Raised for each satellite group in a GSV sentence, after its object has been added to
        /// the list.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TSatelliteReceiveEvent OnSatelliteReceive
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnSatelliteReceive(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnSatelliteReceive()) == ((object)value)))
                {
                    set_OnSatelliteReceive(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TNotifyEvent get_OnSatellitesReceive()
        {
            return FOnSatellitesReceive;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnSatellitesReceive(TNotifyEvent Value)
        {
            FOnSatellitesReceive = Value;
        }
        
        /// <summary>
        /// Raised after the last GSV message of a cycle, when the list is not empty.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TNotifyEvent OnSatellitesReceive
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnSatellitesReceive(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnSatellitesReceive()) == ((object)value)))
                {
                    set_OnSatellitesReceive(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal TArrivalEvent get_OnArrival()
        {
            return FOnArrival;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        protected internal void set_OnArrival(TArrivalEvent Value)
        {
            FOnArrival = Value;
        }
        
        /// <summary>
        /// Raised for an RMB arrival flag or for an AAM sentence that meets the arrival conditions.
        /// Passes the waypoint name and, for AAM, the circle radius.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        protected internal event TArrivalEvent OnArrival
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                set_OnArrival(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                if ((((object)get_OnArrival()) == ((object)value)))
                {
                    set_OnArrival(null);
                }
            }
        }
        
        /// <summary>
        /// XOR of the characters from the second one to the end, leaving out the leading '$'.
        /// Example: "$AB" gives 'A' (0x41) XOR 'B' (0x42) = 0x03. A string shorter than two
        /// characters throws IndexOutOfRangeException, which CheckSumOk turns into false.
        /// </summary>
        protected internal int GetNMEACheckSum(string str)
        {
            int I;
            int Result;
            // str[1] starts the running value at the second character, so the loop continues from
            // the third (1-based index 3).
            Result = str[1];
            I = 3;
            int Len = ((str != null) ? str.Length : 0);
            if ((I <= Len))
            {
                do
                {
                    Result = (Result ^ str[I - 1]);
                    I = (I + 1);
                }
                while ((I != (Len + 1)));
            }
            return Result;
        }
        
        /// <summary>property Version: Double </summary>
        /// <remarks>
        ///   <para>
        ///     AlroTec version info.</para>
        /// </remarks>
        [System.ComponentModel.BrowsableAttribute(false)]
        public double Version
        {
            // Set once by the constructor; there is no setter.
            get
            {
                return FVersion;
            }
        }
        
        /// <summary>
        /// Builds the component: links it to its owner, creates the three state objects that the
        /// parser writes into and Dispose frees, and sets the defaults (checksum required, logging
        /// off, all sentence types on, no handlers, nothing delayed). DoRegistrationCheck runs
        /// last, so any message it shows appears after the object is fully set up.
        /// </summary>
        public TQuaviTec(System.ComponentModel.Component AOwner)
        {
            Borland.Vcl.Classes.TComponentHelper.Create(this, AOwner);
            FRegistered = false;
            FPosition = new TGPSPosition();
            FReceiverStatus = new TReceiverStatus();
            FNavigationInfo = new TNavigationInfo();
            FForceCheckSum = true;
            FNMEALog = false;
            // Enables all eleven types that IsValidCommand recognises.
            FCommands = (((((((((((TNMEACommands.GPAAM 
                        | TNMEACommands.GPBWC) 
                        | TNMEACommands.GPGGA) 
                        | TNMEACommands.GPGLL) 
                        | TNMEACommands.GPMSS) 
                        | TNMEACommands.GPRMB) 
                        | TNMEACommands.GPRMC) 
                        | TNMEACommands.GPGSA) 
                        | TNMEACommands.GPGSV) 
                        | TNMEACommands.GPVTG) 
                        | TNMEACommands.GPZDA));
            FOnReceive = null;
            FOnLatitudeChange = null;
            FOnLongitudeChange = null;
            FOnAltitudeChange = null;
            FOnSpeedChange = null;
            FOnHeadingChange = null;
            FOn2DPositionChange = null;
            FOn3DPositionChange = null;
            FOnSatelliteReceive = null;
            FOnSatellitesReceive = null;
            FOnArrival = null;
            FDelayedData = "";
            FVersion = 3.1;
            DoRegistrationCheck();
        }
        
        /// <summary>
        /// Frees the three state objects once; Disposed_ makes a second call do nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FPosition.Free();
                FReceiverStatus.Free();
                FNavigationInfo.Free();
                base.Dispose();
                Disposed_ = true;
            }
        }
        
        /// <summary>
        /// Public entry point for raw receiver text, which may hold several sentences or only a
        /// fragment of one. OnReceive fires after the whole feed has been parsed.
        /// </summary>
        public void FeedGPSReceiver(string strNMEA)
        {
            // GetRawData returns this feed's text exactly as given, including any fragment that
            // ExtractCommands holds back.
            FData = strNMEA;
            ParseNMEA(FData);
            if (FOnReceive != null)
            {
                FOnReceive(this);
            }
        }
        
        public TGPSPosition GetPosition()
        {
            return FPosition;
        }
        
        /// <summary>
        /// Signed decimal degrees, south negative. Example: 48°7′2.28″ N gives 48.1173.
        /// </summary>
        public double GetLatitudeAsDecimalDegrees()
        {
            return DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, 
                    FPosition.Latitude_Direction);
        }
        
        /// <summary>
        /// East is negative, so 11°31′0″ E gives about -11.5167.
        /// </summary>
        public double GetLongitudeAsDecimalDegrees()
        {
            return DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, 
                    FPosition.Longitude_Direction);
        }
        
        /// <summary>
        /// Decimal degrees × π / 180, so 90° gives π/2.
        /// </summary>
        public double GetLatitudeAsRadians()
        {
            return ((GetLatitudeAsDecimalDegrees() 
                        * System.Math.PI) 
                        / 180);
        }
        
        public double GetLongitudeAsRadians()
        {
            return ((GetLongitudeAsDecimalDegrees() 
                        * System.Math.PI) 
                        / 180);
        }
        
        /// <summary>
        /// Copies the stored parts into the caller's variables; the ushort fields widen to int.
        /// </summary>
        public void GetLatitudeParams(ref int Degree, ref int Minute, 
                [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            Degree = FPosition.Latitude_Degree;
            Minute = FPosition.Latitude_Minute;
            Second = FPosition.Latitude_Second;
            Direction = FPosition.Latitude_Direction;
        }
        
        public void GetLongitudeParams(ref int Degree, ref int Minute, 
                [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            Degree = FPosition.Longitude_Degree;
            Minute = FPosition.Longitude_Minute;
            Second = FPosition.Longitude_Second;
            Direction = FPosition.Longitude_Direction;
        }
        
        public int GetLatitudeDegree()
        {
            return FPosition.Latitude_Degree;
        }
        
        public int GetLatitudeMinute()
        {
            return FPosition.Latitude_Minute;
        }
        
        public double GetLatitudeSecond()
        {
            return FPosition.Latitude_Second;
        }
        
        public TCardinalPoint GetLatitudeDirection()
        {
            return FPosition.Latitude_Direction;
        }
        
        public int GetLongitudeDegree()
        {
            return FPosition.Longitude_Degree;
        }
        
        public int GetLongitudeMinute()
        {
            return FPosition.Longitude_Minute;
        }
        
        public double GetLongitudeSecond()
        {
            return FPosition.Longitude_Second;
        }
        
        public TCardinalPoint GetLongitudeDirection()
        {
            return FPosition.Longitude_Direction;
        }
        
        /// <summary>
        /// Satellite count from the last GGA sentence, not from the GSV list.
        /// </summary>
        public int GetSatelliteCount()
        {
            return FPosition.Satellite_Count;
        }
        
        /// <summary>
        /// Returns the live list itself. A GSV message numbered 1 frees its entries and clears it,
        /// so items should not be kept across feeds.
        /// </summary>
        public TList GetSatellites()
        {
            return FPosition.Satellites;
        }
        
        /// <summary>
        /// Direction of the magnetic variation from the last RMC sentence.
        /// </summary>
        public TCardinalPoint GetDeclination()
        {
            return FPosition.Declination;
        }
        
        public double GetAltitude()
        {
            return FPosition.Altitude;
        }
        
        /// <summary>
        /// Comes from the VTG km/h field or, for RMC, from knots / 0.5397.
        /// </summary>
        public double GetSpeed_KMH()
        {
            return FPosition.Speed_KMH;
        }
        
        public double GetSpeed_Knots()
        {
            return FPosition.Speed_Knots;
        }
        
        public double GetHeading()
        {
            return FPosition.Heading;
        }
        
        /// <summary>
        /// Combines the stored date from RMC or ZDA with the stored time. An invalid date or time,
        /// such as month 0 before any date has been parsed, makes EncodeDate or EncodeTime throw,
        /// and the result is 0.
        /// </summary>
        public Borland.Delphi.System.TDateTime GetUTCDateTime()
        {
            Borland.Delphi.System.TDateTime Result;
            try
            {
                Result = ((Borland.Delphi.System.TDateTime)(Borland.Vcl.SysUtils.Unit.EncodeDate(FPosition.Year, FPosition.Month, FPosition.Day) 
                            + Borland.Vcl.SysUtils.Unit.EncodeTime(FPosition.Hour, FPosition.Minute, FPosition.Second, FPosition.Millisecond)));
            }
            catch (System.Exception)
            {
                Result = ((Borland.Delphi.System.TDateTime)(0));
            }
            return Result;
        }
        
        public Borland.Delphi.System.TDateTime GetLocalDateTime()
        {
            Borland.Delphi.System.TDateTime Result;
            Borland.Vcl.Windows._TIME_ZONE_INFORMATION TZ;
            uint r = Borland.Vcl.Windows.Unit.GetTimeZoneInformation(out TZ);
            switch (r)
            {
                // 0 means the zone has no daylight saving time, and 1 that standard time is in
                // effect, so the standard-time extra bias applies.
                case 0: // TIME_ZONE_ID_UNKNOWN
                case 1: // TIME_ZONE_ID_STANDARD
                    // Bias values are minutes, with UTC = local + bias; dividing by 1440 turns
                    // them into days, the TDateTime unit. Example: Bias -60 and StandardBias 0
                    // subtract -60/1440 of a day, which adds one hour.
                    Result = (GetUTCDateTime() 
                                - ((TZ.StandardBias + TZ.Bias) / 1440d));
                    break;
                case 2: // TIME_ZONE_ID_DAYLIGHT
                    Result = (GetUTCDateTime() 
                                - ((TZ.DaylightBias + TZ.Bias) / 1440d));
                    break;
                // Any other return value, such as the failure code, gives 0.
                default:
                    Result = ((Borland.Delphi.System.TDateTime)(0));
                    break;
            }
            return Result;
        }
        
        public double GetMagnetic_Variation()
        {
            return FPosition.Magnetic_Variation;
        }
        
        public double GetMagnetic_Heading()
        {
            return FPosition.Magnetic_Heading;
        }
        
        /// <summary>
        /// PDOP and VDOP come only from GSA.
        /// </summary>
        public double GetPDOP()
        {
            return FPosition.PDOP;
        }
        
        /// <summary>
        /// HDOP comes from GGA or GSA, whichever was parsed last.
        /// </summary>
        public double GetHDOP()
        {
            return FPosition.HDOP;
        }
        
        public double GetVDOP()
        {
            return FPosition.VDOP;
        }
        
        public double GetGeo_Height()
        {
            return FPosition.Geo_Height;
        }
        
        public string GetRawData()
        {
            return FData;
        }
        
        /// <summary>
        /// 0 means no fix. Otherwise it is the GGA quality number, or 1 when GLL or RMC reported
        /// status "A" while it was 0.
        /// </summary>
        public ushort IsFix()
        {
            return FPosition.Fix;
        }
        
        /// <summary>
        /// 2 for manual selection ("M" in GSA), 1 for anything else.
        /// </summary>
        public ushort GetMode1()
        {
            return FPosition.Mode1;
        }
        
        public ushort GetMode2()
        {
            return FPosition.Mode2;
        }
        
        /// <summary>
        /// Live object filled by MSS sentences; its values change with each feed.
        /// </summary>
        public TReceiverStatus GetReceiverStatus()
        {
            return FReceiverStatus;
        }
        
        /// <summary>
        /// Live object filled by BWC and RMB sentences.
        /// </summary>
        public TNavigationInfo GetNavigationInfo()
        {
            return FNavigationInfo;
        }
        
        /// <summary>
        /// 10 km/h gives 5.397 knots. KnotsToKmh divides by the same factor, so a round trip
        /// returns the input up to rounding.
        /// </summary>
        public double KmhToKnots([Borland.Delphi.System.Extended()] double pSpeed)
        {
            return (0.5397 * pSpeed);
        }
        
        public double KnotsToKmh([Borland.Delphi.System.Extended()] double pSpeed)
        {
            return (pSpeed / 0.5397);
        }
        
        /// <summary>
        /// Statute miles of 1.609344 km each: 16.09344 km gives 10 miles.
        /// </summary>
        public double KmToMiles([Borland.Delphi.System.Extended()] double pDist)
        {
            return (pDist / 1.609344);
        }
        
        public double MilesToKm([Borland.Delphi.System.Extended()] double pDist)
        {
            return (pDist * 1.609344);
        }
        
        /// <summary>
        /// 1.852 km per nautical mile: 2 nautical miles gives 3.704 km.
        /// </summary>
        public double NauticalMilesToKm([Borland.Delphi.System.Extended()] double pDist)
        {
            return (1.852 * pDist);
        }
        
        public double KmToNauticalMiles([Borland.Delphi.System.Extended()] double pDist)
        {
            return (pDist / 1.852);
        }
        
        /// <summary>
        /// Adds minutes/60 and seconds/3600 to the degrees; the 'd' suffixes force floating
        /// division, since Minute / 60 in int arithmetic would be 0 for any minute below 60. South
        /// and east turn the result negative, matching the inverse conversions below, which map
        /// negative values back to south and east.
        /// </summary>
        public double DMSToDecimalDegrees(int Degree, int Minute, [Borland.Delphi.System.Extended()] double Second, TCardinalPoint Direction)
        {
            double Result = 0;
            Result = (Degree 
                        + ((Minute / 60d) 
                        + (Second / 3600d)));
            if (((Direction == TCardinalPoint.cpEast) 
                        || (Direction == TCardinalPoint.cpSouth)))
            {
                Result = (-1.0 
                            * Result);
            }
            return Result;
        }
        
        /// <summary>
        /// Goes through decimal degrees; 90°0′0″ N gives π/2.
        /// </summary>
        public double DMSToRadians(int Degree, int Minute, [Borland.Delphi.System.Extended()] double Second, TCardinalPoint Direction)
        {
            double Result = 0;
            Result = ((DMSToDecimalDegrees(Degree, Minute, Second, Direction) 
                        * System.Math.PI) 
                        / 180);
            return Result;
        }
        
        public double DecimalDegreesToRadians([Borland.Delphi.System.Extended()] double Degree)
        {
            double Result = 0;
            Result = ((Degree 
                        * System.Math.PI) 
                        / 180);
            return Result;
        }
        
        /// <summary>
        /// π gives 180.
        /// </summary>
        public double RadiansToDecimalDegrees([Borland.Delphi.System.Extended()] double Radian)
        {
            double Result = 0;
            Result = ((Radian 
                        * 180) 
                        / System.Math.PI);
            return Result;
        }
        
        /// <summary>
        /// Splits signed decimal degrees into a direction and parts by truncation. 48.1173 gives
        /// north and 48°, then 0.1173 × 60 = 7.038 gives 7′, then 0.038 × 60 = 2.28″. Int
        /// truncates, and Round only turns the already whole value into an int. Negative input
        /// means south.
        /// </summary>
        public void LatitudeDecimalDegreesToDMS([Borland.Delphi.System.Extended()] double DecDegree, ref int Degree, ref int Minute, [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            // Lat
            if ((DecDegree < 0))
            {
                Direction = TCardinalPoint.cpSouth;
            }
            else
            {
                Direction = TCardinalPoint.cpNorth;
            }
            DecDegree = System.Math.Abs(DecDegree);
            Degree = ((int)(System.Math.Round(Borland.Delphi.System.Unit.Int(DecDegree))));
            double x = ((DecDegree - Degree) 
                        * 60);
            Minute = ((int)(System.Math.Round(Borland.Delphi.System.Unit.Int(x))));
            Second = ((x - Minute) 
                        * 60);
        }
        
        /// <summary>
        /// Converts radians to degrees first, so π/4 becomes 45° north.
        /// </summary>
        public void LatitudeRadiansToDMS([Borland.Delphi.System.Extended()] double Radian, ref int Degree, ref int Minute, [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            double DecDegree = RadiansToDecimalDegrees(Radian);
            LatitudeDecimalDegreesToDMS(DecDegree, ref Degree, ref Minute, ref Second, ref Direction);
        }
        
        /// <summary>
        /// Same split for longitude: negative means east, zero or positive means west, matching
        /// DMSToDecimalDegrees.
        /// </summary>
        public void LongitudeDecimalDegreesToDMS([Borland.Delphi.System.Extended()] double DecDegree, ref int Degree, ref int Minute, [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            // Lon
            if ((DecDegree < 0))
            {
                Direction = TCardinalPoint.cpEast;
            }
            else
            {
                Direction = TCardinalPoint.cpWest;
            }
            DecDegree = System.Math.Abs(DecDegree);
            Degree = ((int)(System.Math.Round(Borland.Delphi.System.Unit.Int(DecDegree))));
            double x = ((DecDegree - Degree) 
                        * 60);
            Minute = ((int)(System.Math.Round(Borland.Delphi.System.Unit.Int(x))));
            Second = ((x - Minute) 
                        * 60);
        }
        
        public void LongitudeRadiansToDMS([Borland.Delphi.System.Extended()] double Radian, ref int Degree, ref int Minute, [Borland.Delphi.System.Extended()] ref double Second, ref TCardinalPoint Direction)
        {
            double DecDegree = RadiansToDecimalDegrees(Radian);
            LongitudeDecimalDegreesToDMS(DecDegree, ref Degree, ref Minute, ref Second, ref Direction);
        }
        
        /// <summary>
        /// Great-circle distance by the spherical law of cosines written with colatitudes (π/2 -
        /// latitude). cos c1·cos c2 + sin c1·sin c2·cos Δλ is the cosine of the central angle,
        /// which ArcCos turns into radians and RADIUS_EARTH scales. Example: two points on the
        /// equator 1° apart give an angle of π/180, about 0.01745 × RADIUS_EARTH. The longitude
        /// sign rule does not matter here, because only the cosine of the difference is used.
        /// </summary>
        public double Distance_KM(int Latitude_Degree1, int Latitude_Minute1, [Borland.Delphi.System.Extended()] double Latitude_Second1, TCardinalPoint Latitude_Direction1, 
                int Longitude_Degree1, int Longitude_Minute1, [Borland.Delphi.System.Extended()] double Longitude_Second1, TCardinalPoint Longitude_Direction1, 
                int Latitude_Degree2, int Latitude_Minute2, [Borland.Delphi.System.Extended()] double Latitude_Second2, TCardinalPoint Latitude_Direction2, 
                int Longitude_Degree2, int Longitude_Minute2, [Borland.Delphi.System.Extended()] double Longitude_Second2, TCardinalPoint Longitude_Direction2)
        {
            double Result = 0;
            double Latitude1;
            double Longitude1;
            double Latitude2;
            double Longitude2;
            Latitude1 = DMSToRadians(Latitude_Degree1, Latitude_Minute1, Latitude_Second1, Latitude_Direction1);
            Longitude1 = DMSToRadians(Longitude_Degree1, Longitude_Minute1, Longitude_Second1, Longitude_Direction1);
            Latitude2 = DMSToRadians(Latitude_Degree2, Latitude_Minute2, Latitude_Second2, Latitude_Direction2);
            Longitude2 = DMSToRadians(Longitude_Degree2, Longitude_Minute2, Longitude_Second2, Longitude_Direction2);
            Result = (Unit.RADIUS_EARTH * Borland.Vcl.Math.Unit.ArcCos(((Borland.Delphi.System.Unit.Cos(((System.Math.PI / 2) - Latitude1)) 
                            * Borland.Delphi.System.Unit.Cos(((System.Math.PI / 2) - Latitude2))) 
                            + ((Borland.Delphi.System.Unit.Sin(((System.Math.PI / 2) - Latitude1)) 
                            * Borland.Delphi.System.Unit.Sin(((System.Math.PI / 2) - Latitude2))) 
                            * Borland.Delphi.System.Unit.Cos((Longitude1 - Longitude2))))));
            return Result;
        }
        
        /// <summary>
        /// Same formula on decimal degrees; the four parameters are overwritten with their radian
        /// values.
        /// </summary>
        public double Distance_KM([Borland.Delphi.System.Extended()] double Latitude1, [Borland.Delphi.System.Extended()] double Longitude1, [Borland.Delphi.System.Extended()] double Latitude2, 
                [Borland.Delphi.System.Extended()] double Longitude2)
        {
            double Result = 0;
            Latitude1 = DecimalDegreesToRadians(Latitude1);
            Longitude1 = DecimalDegreesToRadians(Longitude1);
            Latitude2 = DecimalDegreesToRadians(Latitude2);
            Longitude2 = DecimalDegreesToRadians(Longitude2);
            Result = (Unit.RADIUS_EARTH * Borland.Vcl.Math.Unit.ArcCos(((Borland.Delphi.System.Unit.Cos(((System.Math.PI / 2) - Latitude1)) 
                            * Borland.Delphi.System.Unit.Cos(((System.Math.PI / 2) - Latitude2))) 
                            + ((Borland.Delphi.System.Unit.Sin(((System.Math.PI / 2) - Latitude1)) 
                            * Borland.Delphi.System.Unit.Sin(((System.Math.PI / 2) - Latitude2))) 
                            * Borland.Delphi.System.Unit.Cos((Longitude1 - Longitude2))))));
            return Result;
        }
        
        /// <summary>
        /// The first point is the stored fix, so the result runs from the current position to the
        /// given one.
        /// </summary>
        public double DistanceTo_KM(int Latitude_Degree, int Latitude_Minute, [Borland.Delphi.System.Extended()] double Latitude_Second, TCardinalPoint Latitude_Direction, 
                int Longitude_Degree, int Longitude_Minute, [Borland.Delphi.System.Extended()] double Longitude_Second, TCardinalPoint Longitude_Direction)
        {
            return Distance_KM(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, FPosition.Latitude_Direction, 
                    FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, FPosition.Longitude_Direction, 
                    Latitude_Degree, Latitude_Minute, Latitude_Second, Latitude_Direction, 
                    Longitude_Degree, Longitude_Minute, Longitude_Second, Longitude_Direction);
        }
        
        /// <summary>
        /// The stored fix is converted with DMSToDecimalDegrees, so the given coordinates must use
        /// the same signs, south and east negative, to describe the intended point.
        /// </summary>
        public double DistanceTo_KM([Borland.Delphi.System.Extended()] double Latitude, [Borland.Delphi.System.Extended()] double Longitude)
        {
            double Lat;
            double Lon;
            Lat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, 
                    FPosition.Latitude_Direction);
            Lon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, 
                    FPosition.Longitude_Direction);
            return Distance_KM(Lat, Lon, Latitude, Longitude);
        }
        
        /// <summary>
        /// KmToMiles of Distance_KM, so the result is in statute miles.
        /// </summary>
        public double Distance_Miles(int Latitude_Degree1, int Latitude_Minute1, [Borland.Delphi.System.Extended()] double Latitude_Second1, TCardinalPoint Latitude_Direction1, 
                int Longitude_Degree1, int Longitude_Minute1, [Borland.Delphi.System.Extended()] double Longitude_Second1, TCardinalPoint Longitude_Direction1, 
                int Latitude_Degree2, int Latitude_Minute2, [Borland.Delphi.System.Extended()] double Latitude_Second2, TCardinalPoint Latitude_Direction2, 
                int Longitude_Degree2, int Longitude_Minute2, [Borland.Delphi.System.Extended()] double Longitude_Second2, TCardinalPoint Longitude_Direction2)
        {
            return KmToMiles(Distance_KM(Latitude_Degree1, Latitude_Minute1, Latitude_Second1, Latitude_Direction1, 
                            Longitude_Degree1, Longitude_Minute1, Longitude_Second1, Longitude_Direction1, 
                            Latitude_Degree2, Latitude_Minute2, Latitude_Second2, Latitude_Direction2, 
                            Longitude_Degree2, Longitude_Minute2, Longitude_Second2, Longitude_Direction2));
        }
        
        public double Distance_Miles([Borland.Delphi.System.Extended()] double Latitude1, [Borland.Delphi.System.Extended()] double Longitude1, [Borland.Delphi.System.Extended()] double Latitude2, 
                [Borland.Delphi.System.Extended()] double Longitude2)
        {
            return KmToMiles(Distance_KM(Latitude1, Longitude1, Latitude2, Longitude2));
        }
        
        public double DistanceTo_Miles(int Latitude_Degree, int Latitude_Minute, [Borland.Delphi.System.Extended()] double Latitude_Second, TCardinalPoint Latitude_Direction, 
                int Longitude_Degree, int Longitude_Minute, [Borland.Delphi.System.Extended()] double Longitude_Second, TCardinalPoint Longitude_Direction)
        {
            return KmToMiles(DistanceTo_KM(Latitude_Degree, Latitude_Minute, Latitude_Second, Latitude_Direction, 
                            Longitude_Degree, Longitude_Minute, Longitude_Second, Longitude_Direction));
        }
        
        /// <summary>
        /// Same sign rule as DistanceTo_KM: the given coordinates must have south and east
        /// negative.
        /// </summary>
        public double DistanceTo_Miles([Borland.Delphi.System.Extended()] double Latitude, [Borland.Delphi.System.Extended()] double Longitude)
        {
            double Lat;
            double Lon;
            Lat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, 
                    FPosition.Latitude_Direction);
            Lon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, 
                    FPosition.Longitude_Direction);
            return Distance_Miles(Lat, Lon, Latitude, Longitude);
        }
        
        /// <summary>
        /// Initial great-circle bearing from the first point to the second, in degrees from 0 to
        /// 360. ArcTan2 of the east and north components gives -π..π, FloatMod maps it onto 0..2π,
        /// and the result is turned into degrees. The east component uses Longitude1 - Longitude2
        /// because DMSToRadians makes eastern longitudes negative. Example: from 0°,0° to 0°,1° E,
        /// the east part is sin(1°) &gt; 0 and the north part is 0, giving π/2, which is 90°.
        /// </summary>
        public double Bearing(int Latitude_Degree1, int Latitude_Minute1, [Borland.Delphi.System.Extended()] double Latitude_Second1, 
                TCardinalPoint Latitude_Direction1, int Longitude_Degree1, int Longitude_Minute1, [Borland.Delphi.System.Extended()] double Longitude_Second1, 
                TCardinalPoint Longitude_Direction1, int Latitude_Degree2, int Latitude_Minute2, [Borland.Delphi.System.Extended()] double Latitude_Second2, 
                TCardinalPoint Latitude_Direction2, int Longitude_Degree2, int Longitude_Minute2, [Borland.Delphi.System.Extended()] double Longitude_Second2, 
                TCardinalPoint Longitude_Direction2)
        {
            double Result = 0;
            double Latitude1;
            double Longitude1;
            double Latitude2;
            double Longitude2;
            Latitude1 = DMSToRadians(Latitude_Degree1, Latitude_Minute1, Latitude_Second1, Latitude_Direction1);
            Longitude1 = DMSToRadians(Longitude_Degree1, Longitude_Minute1, Longitude_Second1, Longitude_Direction1);
            Latitude2 = DMSToRadians(Latitude_Degree2, Latitude_Minute2, Latitude_Second2, Latitude_Direction2);
            Longitude2 = DMSToRadians(Longitude_Degree2, Longitude_Minute2, Longitude_Second2, Longitude_Direction2);
            // FloatMod with 2π turns a negative angle such as -π/2 (due west) into 3π/2, which is
            // 270°.
            Result = FloatMod(Borland.Vcl.Math.Unit.ArcTan2(
                            (Borland.Delphi.System.Unit.Sin((Longitude1 - Longitude2)) 
                            * Borland.Delphi.System.Unit.Cos(Latitude2)), 
                            ((Borland.Delphi.System.Unit.Cos(Latitude1) 
                            * Borland.Delphi.System.Unit.Sin(Latitude2)) 
                            - (Borland.Delphi.System.Unit.Sin(Latitude1) 
                            * Borland.Delphi.System.Unit.Cos(Latitude2) 
                            * Borland.Delphi.System.Unit.Cos((Longitude2 - Longitude1))))), (2 * System.Math.PI));
            Result = RadiansToDecimalDegrees(Result);
            return Result;
        }
        
        /// <summary>
        /// Decimal overload. The caller's longitudes must be east-negative for its results to match
        /// the DMS overload.
        /// </summary>
        public double Bearing([Borland.Delphi.System.Extended()] double Latitude1, [Borland.Delphi.System.Extended()] double Longitude1, [Borland.Delphi.System.Extended()] double Latitude2, 
                [Borland.Delphi.System.Extended()] double Longitude2)
        {
            double Result = 0;
            Latitude1 = DecimalDegreesToRadians(Latitude1);
            Longitude1 = DecimalDegreesToRadians(Longitude1);
            Latitude2 = DecimalDegreesToRadians(Latitude2);
            Longitude2 = DecimalDegreesToRadians(Longitude2);
            Result = FloatMod(Borland.Vcl.Math.Unit.ArcTan2(
                            (Borland.Delphi.System.Unit.Sin((Longitude1 - Longitude2)) 
                            * Borland.Delphi.System.Unit.Cos(Latitude2)), 
                            ((Borland.Delphi.System.Unit.Cos(Latitude1) 
                            * Borland.Delphi.System.Unit.Sin(Latitude2)) 
                            - (Borland.Delphi.System.Unit.Sin(Latitude1) 
                            * Borland.Delphi.System.Unit.Cos(Latitude2) 
                            * Borland.Delphi.System.Unit.Cos((Longitude2 - Longitude1))))), (2 * System.Math.PI));
            Result = RadiansToDecimalDegrees(Result);
            return Result;
        }
        
        /// <summary>
        /// Bearing from the stored fix to the given point.
        /// </summary>
        public double BearingTo(int Latitude_Degree, int Latitude_Minute, [Borland.Delphi.System.Extended()] double Latitude_Second, TCardinalPoint Latitude_Direction, 
                int Longitude_Degree, int Longitude_Minute, [Borland.Delphi.System.Extended()] double Longitude_Second, TCardinalPoint Longitude_Direction)
        {
            return Bearing(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, FPosition.Latitude_Direction, 
                    FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, FPosition.Longitude_Direction, 
                    Latitude_Degree, Latitude_Minute, Latitude_Second, Latitude_Direction, 
                    Longitude_Degree, Longitude_Minute, Longitude_Second, Longitude_Direction);
        }
        
        /// <summary>
        /// The stored fix is converted with the east-negative rule, so the given point must follow
        /// the same rule.
        /// </summary>
        public double BearingTo([Borland.Delphi.System.Extended()] double Latitude, [Borland.Delphi.System.Extended()] double Longitude)
        {
            double Lat;
            double Lon;
            Lat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second, 
                    FPosition.Latitude_Direction);
            Lon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute, FPosition.Longitude_Second, 
                    FPosition.Longitude_Direction);
            return Bearing(Lat, Lon, Latitude, Longitude);
        }
    }
}
