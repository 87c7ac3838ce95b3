/*
 * Turns NMEA 0183 text from a GPS receiver into a stored position, receiver status and navigation
 * record, and raises change events as values change. FeedGPSReceiver hands each raw chunk to
 * ParseNMEA. ExtractCommands joins the chunk with the unfinished tail kept in FDelayedData, cuts
 * out complete "$...CRLF" sentences and filters them through IsValidCommand, which checks the
 * checksum and the FCommands set. ExtractPosition then walks each sentence's comma fields with Pos
 * and SafeCopy, writes FPosition, FReceiverStatus and FNavigationInfo, and fires the matching
 * events once the sentence has been read. The public getters, unit converters, distance and
 * bearing methods read that shared state; in them South and East are negative decimal degrees.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace QuaviTec
{
[Borland.Delphi.TUnitNameAttribute("QuaviTec")]
        public partial class TQuaviTec : System.ComponentModel.Component, System.IDisposable, Borland.Vcl.TComponentHelper.__Interface, Borland.Vcl.TPersistentHelper.__Interface
        {
            /// <summary>
            /// Shared record of the last known fix: coordinates as degree, minute, second and
            /// direction, UTC time and date, altitude, speed, heading, dilution values, fix and
            /// mode codes, and the satellite list. ExtractPosition writes it field by field as
            /// sentences arrive. The getters and the DistanceTo and BearingTo methods read it. Each
            /// value keeps its last parsed state until a later sentence overwrites it, so values
            /// from different sentences can sit side by side.
            /// </summary>
            internal TGPSPosition FPosition;
            /// <summary>
            /// Filled only from $GPMSS sentences (signal strength, SNR, frequency, data rate) and
            /// returned by GetReceiverStatus; no event reports a change in it.
            /// </summary>
            internal TReceiverStatus FReceiverStatus;
            /// <summary>
            /// Filled from $GPBWC and $GPRMB. Both sentence types write RangeToDestination,
            /// TrueBearingToDestination and Destination, so whichever of them arrived last decides
            /// those three values.
            /// </summary>
            internal TNavigationInfo FNavigationInfo;
            /// <summary>
            /// Bit set of the sentence tags IsValidCommand accepts. A sentence whose flag is clear
            /// is dropped before parsing and is never logged. The constructor sets all eleven
            /// flags.
            /// </summary>
            internal TNMEACommands FCommands;
            /// <summary>
            /// When true, IsValidCommand rejects any sentence whose "*hh" checksum is missing or
            /// differs from GetNMEACheckSum. The constructor sets it to true.
            /// </summary>
            internal bool FForceCheckSum;
            /// <summary>
            /// When true, each accepted sentence is appended to NMEA.log by WriteLog at the moment
            /// ExtractCommands cuts it out, before any of its fields are parsed.
            /// </summary>
            internal bool FNMEALog;
            /// <summary>
            /// Read by DoRegistrationCheck; the constructor sets it to false before that check
            /// runs.
            /// </summary>
            internal bool FRegistered;
            /// <summary>
            /// Unfinished tail of the previous chunk, starting at a "$" that had no CRLF after it.
            /// ExtractCommands puts it in front of the next chunk and then clears it. A sentence
            /// split across two FeedGPSReceiver calls is therefore parsed once both halves have
            /// arrived.
            /// </summary>
            internal string FDelayedData;
            /// <summary>
            /// Last raw chunk passed to FeedGPSReceiver and returned by GetRawData. It may hold
            /// several sentences, part of one, or none.
            /// </summary>
            internal string FData;
            internal double FVersion;
            /// <summary>
            /// Handler slots behind the events below. Each slot holds one delegate at a time.
            /// ExtractPosition and FeedGPSReceiver test for null before each call, so an unset
            /// handler is simply skipped.
            /// </summary>
            internal TNotifyEvent FOnReceive;
            internal TPositionChangeEvent FOnLatitudeChange;
            internal TPositionChangeEvent FOnLongitudeChange;
            internal TParamChangeEvent FOnAltitudeChange;
            internal TParamChangeEvent FOnSpeedChange;
            internal TParamChangeEvent FOnHeadingChange;
            internal TShortPositionChangeEvent FOn2DPositionChange;
            internal TShortPosition3DChangeEvent FOn3DPositionChange;
            internal TSatelliteReceiveEvent FOnSatelliteReceive;
            internal TNotifyEvent FOnSatellitesReceive;
            internal TArrivalEvent FOnArrival;
            /// <summary>
            /// Set by Dispose after the owned records are freed, so a second Dispose call does
            /// nothing.
            /// </summary>
            protected internal bool Disposed_;

            /// <summary>
            /// Decides whether one sentence, from its "$" up to but not including the CRLF, goes on
            /// to parsing. When checksums are enforced that test runs first. Then the first six
            /// characters are compared ordinally with each known tag, and the result is true only
            /// when a tag matches and its flag is set in FCommands. An unknown tag, a lower-case
            /// tag or a string shorter than six characters leaves the default false. Example:
            /// "$GPGSV,..." with GPGSV cleared from Commands gives false even with a correct
            /// checksum.
            /// </summary>
            internal bool IsValidCommand(string strNMEA)
            {
                bool result = default;
                // A failed checksum rejects the sentence whatever its tag. With enforcing on, a
                // sentence that has no "*hh" part is therefore never parsed.
                if (FForceCheckSum && !CheckSumOk(strNMEA))
                {
                    result = false;
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGLL") == 0)
                {
                    if ((FCommands & TNMEACommands.GPGLL) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGGA") == 0)
                {
                    if ((FCommands & TNMEACommands.GPGGA) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPVTG") == 0)
                {
                    if ((FCommands & TNMEACommands.GPVTG) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPRMC") == 0)
                {
                    if ((FCommands & TNMEACommands.GPRMC) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGSA") == 0)
                {
                    if ((FCommands & TNMEACommands.GPGSA) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPGSV") == 0)
                {
                    if ((FCommands & TNMEACommands.GPGSV) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPZDA") == 0)
                {
                    if ((FCommands & TNMEACommands.GPZDA) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPMSS") == 0)
                {
                    if ((FCommands & TNMEACommands.GPMSS) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPAAM") == 0)
                {
                    if ((FCommands & TNMEACommands.GPAAM) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPRMB") == 0)
                {
                    if ((FCommands & TNMEACommands.GPRMB) != 0)
                    {
                        result = true;
                    }
                }
                else if (string.CompareOrdinal(SafeCopy(strNMEA, 1, 6), "$GPBWC") == 0 && (FCommands & TNMEACommands.GPBWC) != 0)
                {
                    result = true;
                }

                // No branch set the result for an unmatched tag, so it is still false here; this
                // is how unknown sentence types are dropped.
                return result;
            }

            /// <summary>
            /// Splits the incoming stream into whole sentences. S is the saved tail plus the new
            /// chunk. Each pass finds the first "$" and the first CRLF and takes one of four cases:
            /// a complete sentence, junk before a "$", an unterminated tail, or no "$" at all.
            /// Sentences that pass IsValidCommand go to the returned list in arrival order, and the
            /// caller must free that list. Example: tail "$GPGLL,4916" plus chunk
            /// ".45,N,...*hh\r\n$GPG" gives the joined GLL sentence and leaves "$GPG" in
            /// FDelayedData.
            /// </summary>
            internal TStringList ExtractCommands(string strNMEA)
            {
                int nStart = default, nEnd = default;
                string S = default;

                TStringList result = new TStringList();
                // Joining first lets a "$" in the old tail pair with a CRLF in the new chunk, as
                // if the two had arrived together.
                S = FDelayedData + strNMEA;
                // The tail is cleared before the loop and set again only when a pass ends in the
                // unterminated case. If the loop throws, the old tail is therefore lost.
                FDelayedData = "";
                try
                {
                    while (S.Length > 0)
                    {
                        // Pos is 1-based and returns 0 when the text is absent. Both searches
                        // start from the front of S on every pass, because S is cut down after
                        // each step.
                        nStart = Borland.Delphi.Units.System.Pos("$", S);
                        nEnd = Borland.Delphi.Units.System.Pos("\r\n", S);
                        // A "$" before the first CRLF marks a complete sentence, which runs from
                        // the "$" to the character before CR. Example: S = "xx$GPGLL,1*7\r\nrest"
                        // gives nStart 3 and nEnd 13, so Command is the ten characters
                        // "$GPGLL,1*7".
                        if (nStart > 0 && nEnd > nStart)
                        {
                            // The length nEnd - nStart leaves out CR and LF, so the checksum
                            // digits are the last characters CheckSumOk sees.
                            string Command = SafeCopy(S, nStart, nEnd - nStart);
                            if (IsValidCommand(Command))
                            {
                                // Only accepted sentences reach the list and the log; rejected
                                // ones vanish without trace.
                                result.Add(Command);
                                if (FNMEALog)
                                {
                                    WriteLog(Command);
                                }
                            }

                            // The text after the CRLF has S.Length - nEnd - 1 characters and
                            // starts at nEnd + 2. In the example above S.Length is 18, so the four
                            // characters "rest" remain. When nothing follows the CRLF, S becomes
                            // empty and the loop ends.
                            if (S.Length - nEnd - 1 > 0)

                            {
                                S = SafeCopy(S, nEnd + 2, S.Length - nEnd - 1);
                            }
                            else
                            {
                                S = "";
                            }
                        }
                        else if (nStart > 0 && nEnd > 0)
                        {
                            // Both markers exist but the first CRLF comes before the first "$".
                            // Everything in front of the "$" is dropped, including that CRLF and
                            // any broken sentence before it. The next pass starts at the "$" and
                            // either finds a CRLF after it or takes the tail case, so this branch
                            // cannot repeat forever.
                            S = SafeCopy(S, nStart, S.Length - nStart + 1);
                        }
                        else if (nStart > 0 && nEnd == 0)
                        {
                            // A "$" with no CRLF after it is an incomplete sentence. It is kept
                            // whole for the next call and the loop ends. A chunk cut between CR
                            // and LF also lands here, and the pair rejoins on the next call.
                            FDelayedData = SafeCopy(S, nStart, S.Length - nStart + 1);
                            S = "";
                        }
                        else
                        {
                            // No "$" is left, so the rest cannot start a sentence and is
                            // discarded, even if it contains a CRLF.
                            S = "";
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Any exception in the loop is swallowed, and the sentences collected before it
                // are still returned.
                return result;
            }

            /// <summary>
            /// Parses one accepted sentence and updates shared state. The six-character tag picks a
            /// branch. Each branch walks the fields left to right, cutting S after each comma and
            /// reading the field at its front with SafeCopy. Fields are found by position only, and
            /// unit letters are skipped without being checked. Numeric text goes through
            /// ReplaceDecimalSeparator before StrToFloat, and each conversion has its own try, so a
            /// bad field keeps its old value and the walk goes on. Change flags gathered on the way
            /// raise the events at the end, once per sentence.
            /// </summary>
            internal void ExtractPosition(string strNMEA)
            {
                ushort LtDegree = default, LtMinute = default;
                double LtSecond = default;

                ushort LnDegree = default, LnMinute = default;
                double LnSecond = default;

                ushort Cur_Time_Hour = default, Cur_Time_Minute = default, Cur_Time_Second = default, Cur_Time_MSecond = default;
                ushort Cur_Date_Year = default, Cur_Date_Month = default, Cur_Date_Day = default;
                string DestName = default;
                double DistanceDest = default;
                int nPos = default;
                string S = strNMEA;

                try
                {
                    // Change flags set while parsing and read by the event block at the end. Only
                    // latitude, longitude, altitude, knots speed, heading and arrival are tracked.
                    // Time, date, dilution, receiver and navigation values change without an
                    // event.
                    bool dLtChng = false;
                    bool dLnChng = false;
                    string Field = default;
                    bool dAltChng = false;
                    bool dSpdChng = false;
                    bool dHdChng = false;
                    bool dArrive = false;
                    int i;
                    string StrSummary = default;
                    {
                        string Summary = default;
                        TSatellite Sat = default;

                        // $GPZDA fields are UTC time, day, month and year, followed by zone fields
                        // that are not read. The time is stored only when ExtractUTCTime succeeds,
                        // so an empty or malformed time keeps the previous one.
                        if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPZDA") == 0)
                        {
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // The field walk used throughout: Pos finds the next comma, S keeps
                            // only the text after it, and the following Pos marks the end of the
                            // field now at the front. Example: "$GPZDA,201530.00,..." gives nPos 7
                            // and S "201530.00,..."; the next Pos marks the comma after the time.
                            // When no comma is left, nPos is 0, the field reads as empty and S
                            // stays unchanged.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // The four time parts are copied only together, so a failed parse
                            // never leaves a half-updated time.
                            if (ExtractUTCTime(Field, ref Cur_Time_Hour, ref Cur_Time_Minute, ref Cur_Time_Second,
                                    ref Cur_Time_MSecond))
                            {
                                FPosition.Millisecond = Cur_Time_MSecond;
                                FPosition.Second = Cur_Time_Second;
                                FPosition.Minute = Cur_Time_Minute;
                                FPosition.Hour = Cur_Time_Hour;
                            }

                            // After the time come the day, the month and the year, each in its own
                            // field.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // Day, month and year are separate fields, joined here as "ddmmyyyy".
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = Field + SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = Field + SafeCopy(S, 1, nPos - 1);
                            // The joined string has eight characters when day and month have two
                            // digits and the year four. ExtractUTCDate then takes its long form:
                            // the last four characters are the year, the two before them the
                            // month, and the rest the day.
                            if (ExtractUTCDate(Field, ref Cur_Date_Year, ref Cur_Date_Month, ref Cur_Date_Day))
                            {
                                FPosition.Year = Cur_Date_Year;
                                FPosition.Month = Cur_Date_Month;
                                FPosition.Day = Cur_Date_Day;
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPGGA") == 0)
                        {
                            // $GPGGA fields in order: UTC time, latitude, N/S, longitude, E/W, fix
                            // quality, satellites used, HDOP, altitude, altitude unit, geoid
                            // height. Fields after the geoid height are not read.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractUTCTime(Field, ref Cur_Time_Hour, ref Cur_Time_Minute, ref Cur_Time_Second,
                                    ref Cur_Time_MSecond))
                            {
                                FPosition.Millisecond = Cur_Time_MSecond;
                                FPosition.Second = Cur_Time_Second;
                                FPosition.Minute = Cur_Time_Minute;
                                FPosition.Hour = Cur_Time_Hour;
                            }

                            // Latitude follows the time. The same scratch variables serve every
                            // branch, but each branch writes them before use.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // ExtractCoord returns false for an empty or non-numeric field, so a
                            // sentence without a position keeps the stored coordinates and raises
                            // no latitude event.
                            if (ExtractCoord(Field, ref LtDegree, ref LtMinute, ref LtSecond))
                            {
                                // Degrees and minutes are compared as integers and seconds by
                                // exact equality. Any difference at all, even in the last digit of
                                // the fraction, counts as a change and raises the position events.
                                if (FPosition.Latitude_Degree != LtDegree || FPosition.Latitude_Minute != LtMinute ||
                                    !CompareFloats(FPosition.Latitude_Second, LtSecond))
                                {
                                    dLtChng = true;
                                    FPosition.Latitude_Degree = LtDegree;
                                    FPosition.Latitude_Minute = LtMinute;
                                    FPosition.Latitude_Second = LtSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // An empty direction field keeps the old direction. "N" in either case
                            // selects north; any other non-empty text is taken as south.
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "N") == 0)
                                {
                                    if (FPosition.Latitude_Direction != TCardinalPoint.cpNorth)
                                    {
                                        // A hemisphere flip counts as a change only when the
                                        // stored position, already updated above, is not zero.
                                        // Example: stored 0°0'0" south and field "N" set north
                                        // without setting dLtChng.
                                        if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                        {
                                            dLtChng = true;
                                        }

                                        FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                    }
                                }
                                else if (FPosition.Latitude_Direction != TCardinalPoint.cpSouth)
                                {
                                    if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                    {
                                        dLtChng = true;
                                    }

                                    FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                }
                            }

                            // The longitude and its E/W field follow the same rules as the
                            // latitude above: exact comparison, and a direction flip counts only
                            // for a non-zero value.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractCoord(Field, ref LnDegree, ref LnMinute, ref LnSecond))
                            {
                                if (FPosition.Longitude_Degree != LnDegree || FPosition.Longitude_Minute != LnMinute ||
                                    !CompareFloats(FPosition.Longitude_Second, LnSecond))
                                {
                                    dLnChng = true;
                                    FPosition.Longitude_Degree = LnDegree;
                                    FPosition.Longitude_Minute = LnMinute;
                                    FPosition.Longitude_Second = LnSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "E") == 0)
                                {
                                    if (FPosition.Longitude_Direction != TCardinalPoint.cpEast)
                                    {
                                        if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                        {
                                            dLnChng = true;
                                        }

                                        FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                    }
                                }
                                else if (FPosition.Longitude_Direction != TCardinalPoint.cpWest)
                                {
                                    if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                    {
                                        dLnChng = true;
                                    }

                                    FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // Fix quality is stored as an integer, and an empty or non-numeric
                            // field gives 0. The $GPGLL and $GPRMC branches also write this value:
                            // their status "A" raises 0 to 1 and keeps a higher quality from here,
                            // and any other status sets 0.
                            if (Field.Length > 0)
                            {
                                try
                                {
                                    FPosition.Fix = (ushort)SysUtils.StrToInt(Field);
                                }
                                catch (Exception)
                                {
                                    FPosition.Fix = 0;
                                }
                            }
                            else
                            {
                                FPosition.Fix = 0;
                            }

                            // Satellites used. An empty field makes StrToInt throw, so the old
                            // count stays.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FPosition.Satellite_Count = (ushort)SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // HDOP is written here and by $GPGSA, so the later sentence wins.
                                // An empty field becomes 0 through ReplaceDecimalSeparator and
                                // does not keep the old value.
                                FPosition.HDOP = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The same expression is parsed for the comparison and for the
                                // store, and both must stay identical. An empty altitude becomes 0
                                // and counts as a change.
                                if (!CompareFloats(FPosition.Altitude,
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)))))
                                {
                                    dAltChng = true;
                                    FPosition.Altitude = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // Skips the altitude unit field to reach the geoid height. The unit is
                            // never compared, so altitude is stored in whatever unit the receiver
                            // sent.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The geoid height raises no event; an empty field stores 0.
                                FPosition.Geo_Height = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPGLL") == 0)
                        {
                            // $GPGLL order: latitude, N/S, longitude, E/W, UTC time, status.
                            // Coordinates and directions follow the same rules as in $GPGGA, but
                            // here the time comes after the position.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractCoord(Field, ref LtDegree, ref LtMinute, ref LtSecond))
                            {
                                if (FPosition.Latitude_Degree != LtDegree || FPosition.Latitude_Minute != LtMinute ||
                                    !CompareFloats(FPosition.Latitude_Second, LtSecond))
                                {
                                    dLtChng = true;
                                    FPosition.Latitude_Degree = LtDegree;
                                    FPosition.Latitude_Minute = LtMinute;
                                    FPosition.Latitude_Second = LtSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "N") == 0)
                                {
                                    if (FPosition.Latitude_Direction != TCardinalPoint.cpNorth)
                                    {
                                        if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                        {
                                            dLtChng = true;
                                        }

                                        FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                    }
                                }
                                else if (FPosition.Latitude_Direction != TCardinalPoint.cpSouth)
                                {
                                    if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                    {
                                        dLtChng = true;
                                    }

                                    FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractCoord(Field, ref LnDegree, ref LnMinute, ref LnSecond))
                            {
                                if (FPosition.Longitude_Degree != LnDegree || FPosition.Longitude_Minute != LnMinute ||
                                    !CompareFloats(FPosition.Longitude_Second, LnSecond))
                                {
                                    dLnChng = true;
                                    FPosition.Longitude_Degree = LnDegree;
                                    FPosition.Longitude_Minute = LnMinute;
                                    FPosition.Longitude_Second = LnSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "E") == 0)
                                {
                                    if (FPosition.Longitude_Direction != TCardinalPoint.cpEast)
                                    {
                                        if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                        {
                                            dLnChng = true;
                                        }

                                        FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                    }
                                }
                                else if (FPosition.Longitude_Direction != TCardinalPoint.cpWest)
                                {
                                    if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                    {
                                        dLnChng = true;
                                    }

                                    FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                }
                            }

                            // The time is stored only when ExtractUTCTime succeeds, as in the
                            // other branches.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractUTCTime(Field, ref Cur_Time_Hour, ref Cur_Time_Minute, ref Cur_Time_Second,
                                    ref Cur_Time_MSecond))
                            {
                                FPosition.Millisecond = Cur_Time_MSecond;
                                FPosition.Second = Cur_Time_Second;
                                FPosition.Minute = Cur_Time_Minute;
                                FPosition.Hour = Cur_Time_Hour;
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // The status may be the last field, followed by "*".
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            Field = SafeCopy(S, 1, nPos - 1);
                            // Status "A" in either case marks a valid fix: a stored fix of 0
                            // becomes 1, and a higher value from $GPGGA is kept. Anything else, an
                            // empty field included, sets the fix to 0.
                            if (string.CompareOrdinal(SysUtils.UpperCase(Field), "A") != 0)
                            {
                                FPosition.Fix = 0;
                            }
                            else if (FPosition.Fix == 0)
                            {
                                FPosition.Fix = 1;
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPVTG") == 0)
                        {
                            // $GPVTG fields by position: true heading, "T", magnetic heading, "M",
                            // speed in knots, "N", speed in km/h, "K". The letter fields are
                            // skipped unread, so the field order must match exactly.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The same expression is parsed twice, once for the comparison and
                                // once for the store, and the two must stay identical or a change
                                // could be stored as a different value from the one compared.
                                if (!CompareFloats(FPosition.Heading,
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)))))
                                {
                                    dHdChng = true;
                                    FPosition.Heading = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                                }
                            }
                            catch (Exception)
                            {
                            }

                            // Two steps pass the "T" letter so the walk lands on the magnetic
                            // heading.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FPosition.Magnetic_Heading =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // Speed changes are detected on the knots value only. The km/h
                                // value below is stored without a flag, but the event block runs
                                // after it, so OnSpeedChange still reports the km/h value from
                                // this same sentence.
                                if (!CompareFloats(FPosition.Speed_Knots,
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)))))
                                {
                                    dSpdChng = true;
                                    FPosition.Speed_Knots =
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                                }
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The km/h value is stored as sent, so it can differ slightly from
                                // KnotsToKmh of the knots value, which the $GPRMC branch uses
                                // instead.
                                FPosition.Speed_KMH = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPRMC") == 0)
                        {
                            // $GPRMC fields: UTC time, status, latitude, N/S, longitude, E/W,
                            // speed in knots, course, date, magnetic variation, variation
                            // direction.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractUTCTime(Field, ref Cur_Time_Hour, ref Cur_Time_Minute, ref Cur_Time_Second,
                                    ref Cur_Time_MSecond))
                            {
                                FPosition.Millisecond = Cur_Time_MSecond;
                                FPosition.Second = Cur_Time_Second;
                                FPosition.Minute = Cur_Time_Minute;
                                FPosition.Hour = Cur_Time_Hour;
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // Same status rule as $GPGLL: "A" raises a zero fix to 1 and keeps a
                            // higher one, and anything else sets 0.
                            if (string.CompareOrdinal(SysUtils.UpperCase(Field), "A") != 0)
                            {
                                FPosition.Fix = 0;
                            }
                            else if (FPosition.Fix == 0)
                            {
                                FPosition.Fix = 1;
                            }

                            // Coordinates and directions follow the same rules as in $GPGGA.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractCoord(Field, ref LtDegree, ref LtMinute, ref LtSecond))
                            {
                                if (FPosition.Latitude_Degree != LtDegree || FPosition.Latitude_Minute != LtMinute ||
                                    !CompareFloats(FPosition.Latitude_Second, LtSecond))
                                {
                                    dLtChng = true;
                                    FPosition.Latitude_Degree = LtDegree;
                                    FPosition.Latitude_Minute = LtMinute;
                                    FPosition.Latitude_Second = LtSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "N") == 0)
                                {
                                    if (FPosition.Latitude_Direction != TCardinalPoint.cpNorth)
                                    {
                                        if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                        {
                                            dLtChng = true;
                                        }

                                        FPosition.Latitude_Direction = TCardinalPoint.cpNorth;
                                    }
                                }
                                else if (FPosition.Latitude_Direction != TCardinalPoint.cpSouth)
                                {
                                    if (FPosition.Latitude_Degree > 0 || FPosition.Latitude_Minute > 0 || FPosition.Latitude_Second > 0)
                                    {
                                        dLtChng = true;
                                    }

                                    FPosition.Latitude_Direction = TCardinalPoint.cpSouth;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (ExtractCoord(Field, ref LnDegree, ref LnMinute, ref LnSecond))
                            {
                                if (FPosition.Longitude_Degree != LnDegree || FPosition.Longitude_Minute != LnMinute ||
                                    !CompareFloats(FPosition.Longitude_Second, LnSecond))
                                {
                                    dLnChng = true;
                                    FPosition.Longitude_Degree = LnDegree;
                                    FPosition.Longitude_Minute = LnMinute;
                                    FPosition.Longitude_Second = LnSecond;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "E") == 0)
                                {
                                    if (FPosition.Longitude_Direction != TCardinalPoint.cpEast)
                                    {
                                        if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                        {
                                            dLnChng = true;
                                        }

                                        FPosition.Longitude_Direction = TCardinalPoint.cpEast;
                                    }
                                }
                                else if (FPosition.Longitude_Direction != TCardinalPoint.cpWest)
                                {
                                    if (FPosition.Longitude_Degree > 0 || FPosition.Longitude_Minute > 0 || FPosition.Longitude_Second > 0)
                                    {
                                        dLnChng = true;
                                    }

                                    FPosition.Longitude_Direction = TCardinalPoint.cpWest;
                                }
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // A changed knots value also recomputes Speed_KMH as knots /
                                // 0.5397; for example 10 knots gives about 18.53 km/h. Both are
                                // written only on change, so an unchanged speed keeps a km/h value
                                // that may have come from $GPVTG.
                                if (!CompareFloats(FPosition.Speed_Knots,
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)))))
                                {
                                    dSpdChng = true;
                                    FPosition.Speed_Knots =
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                                    FPosition.Speed_KMH = KnotsToKmh(FPosition.Speed_Knots);
                                }
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The course over ground is stored as Heading, the same field
                                // $GPVTG writes, and a change raises OnHeadingChange.
                                if (!CompareFloats(FPosition.Heading,
                                        SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)))))
                                {
                                    dHdChng = true;
                                    FPosition.Heading = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                                }
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            // RMC dates have six characters (day, month, two-digit year), so
                            // ExtractUTCDate takes its short form and puts "20" in front of the
                            // year.
                            if (ExtractUTCDate(Field, ref Cur_Date_Year, ref Cur_Date_Month, ref Cur_Date_Day))
                            {
                                FPosition.Year = Cur_Date_Year;
                                FPosition.Month = Cur_Date_Month;
                                FPosition.Day = Cur_Date_Day;
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The variation is stored as sent. Its direction goes to
                                // Declination below and is not applied as a sign.
                                FPosition.Magnetic_Variation =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // Before NMEA 2.3 the direction is the last field, followed by "*".
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            Field = SafeCopy(S, 1, nPos - 1);
                            // An empty direction keeps the previous Declination; "E" in either
                            // case selects east and any other text west.
                            if (Field.Length > 0)
                            {
                                if (string.CompareOrdinal(SysUtils.UpperCase(Field), "E") == 0)
                                {
                                    FPosition.Declination = TCardinalPoint.cpEast;
                                }
                                else
                                {
                                    FPosition.Declination = TCardinalPoint.cpWest;
                                }
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPGSA") == 0)
                        {
                            // $GPGSA fields: selection mode, fix type, twelve satellite slots,
                            // PDOP, HDOP, VDOP.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Summary = SafeCopy(S, 1, nPos - 1);
                            // Mode1 is 2 for "M" and 1 for anything else, an empty field included.
                            // This comparison does not apply UpperCase, so "m" gives 1.
                            if (string.CompareOrdinal(Summary, "M") == 0)
                            {
                                FPosition.Mode1 = 2;
                            }
                            else
                            {
                                FPosition.Mode1 = 1;
                            }

                            // The fix type is stored as an integer in Mode2; a failed parse keeps
                            // the old value.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FPosition.Mode2 = (ushort)SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                            }
                            catch (Exception)
                            {
                            }

                            // Thirteen advances: the first passes the fix type and the other
                            // twelve pass the satellite slots, empty or not, so the walk lands on
                            // PDOP. A sentence with a different number of slots would shift every
                            // later field.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // PDOP, HDOP and VDOP are read in turn; each empty field becomes
                                // 0.
                                FPosition.PDOP = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            // This HDOP overwrites the one from $GPGGA, and the later sentence
                            // decides the value GetHDOP returns.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FPosition.HDOP = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // VDOP is the last field before "*", so the comma search falls back to
                            // the asterisk. If neither is present, nPos is 0, the field reads as
                            // empty and VDOP becomes 0.
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            try
                            {
                                FPosition.VDOP = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPMSS") == 0)
                        {
                            // $GPMSS fields: signal strength, signal-to-noise ratio, frequency,
                            // data rate. Each goes to FReceiverStatus and none raises an event.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FReceiverStatus.SignalStrength =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FReceiverStatus.SNR = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FReceiverStatus.Frequency =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // The data rate may be the last field, followed by "*".
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            try
                            {
                                FReceiverStatus.DataRate =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPBWC") == 0)
                        {
                            // $GPBWC: the first advance leaves the tag, and the next five skip the
                            // UTC time and the waypoint's latitude, N/S, longitude and E/W, so the
                            // first value read is the true bearing. Then come "T", magnetic
                            // bearing, "M", range, "N" and the waypoint name.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The true bearing shares its field with $GPRMB, which also writes
                                // it.
                                FNavigationInfo.TrueBearingToDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            // Two steps pass the "T" letter to reach the magnetic bearing.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FNavigationInfo.MagneticBearingToDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            // Two steps pass the "M" letter to reach the range.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FNavigationInfo.RangeToDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            // Two steps pass the "N" unit letter to reach the waypoint name.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            // The waypoint name is the last field, so "*" serves as its end.
                            // $GPBWC sets no arrival flag; only $GPRMB and $GPAAM do.
                            FNavigationInfo.Destination = SafeCopy(S, 1, nPos - 1);
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPRMB") == 0)
                        {
                            // $GPRMB fields: status, cross-track error, direction to steer, origin
                            // name, destination name, destination latitude, N/S, longitude, E/W,
                            // range, true bearing, closing velocity, arrival status. The status
                            // field is skipped unread.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // The cross-track error is stored without a sign; its side is the
                                // steering direction read next.
                                FNavigationInfo.CrossTrackError =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Summary = SafeCopy(S, 1, nPos - 1);
                            // "L" and "R" in either case select left and right; anything else, an
                            // empty field included, is stored as forward.
                            if (string.CompareOrdinal(SysUtils.UpperCase(Summary), "L") == 0)
                            {
                                FNavigationInfo.DirectionToSteer = TDirection.dirLeft;
                            }
                            else if (string.CompareOrdinal(SysUtils.UpperCase(Summary), "R") == 0)
                            {
                                FNavigationInfo.DirectionToSteer = TDirection.dirRight;
                            }
                            else
                            {
                                FNavigationInfo.DirectionToSteer = TDirection.dirForward;
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // Origin and destination names are stored as raw text, with no
                            // trimming.
                            FNavigationInfo.Origin = SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            FNavigationInfo.Destination = SafeCopy(S, 1, nPos - 1);
                            // The name is kept for OnArrival. DistanceDest is not read from
                            // $GPRMB, so an arrival raised here passes a distance of 0.
                            DestName = FNavigationInfo.Destination;
                            // These steps skip the destination name and then its latitude, N/S,
                            // longitude and E/W, which are not stored.
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // Range, bearing and velocity each keep their old value only if
                                // StrToFloat throws; an empty field stores 0.
                                FNavigationInfo.RangeToDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FNavigationInfo.TrueBearingToDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                FNavigationInfo.VelocityTowardsDestination =
                                    SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                            }

                            // The arrival status is the last field, so its end falls back to "*".
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            Summary = SafeCopy(S, 1, nPos - 1);
                            // Status "A" in either case sets the arrival flag, so OnArrival fires
                            // for every such sentence and not only for the first one.
                            if (string.CompareOrdinal(SysUtils.UpperCase(Summary), "A") == 0)
                            {
                                dArrive = true;
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPAAM") == 0)
                        {
                            // Summary and StrSummary take the first two fields, DistanceDest the
                            // third, Field the unit letter after it, and DestName the last field.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Summary = SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            StrSummary = SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            try
                            {
                                // Arrival radius. A parse failure gives 0, because DistanceDest is
                                // local to this call and has no old value to keep.
                                DistanceDest = SysUtils.StrToFloat(ReplaceDecimalSeparator(SafeCopy(S, 1, nPos - 1)));
                            }
                            catch (Exception)
                            {
                                DistanceDest = 0d;
                            }

                            // The unit letter goes into Field, and the last field, the waypoint
                            // name, ends at "*".
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            if (nPos == 0)
                            {
                                nPos = Borland.Delphi.Units.System.Pos("*", S);
                            }

                            DestName = SafeCopy(S, 1, nPos - 1);
                            // Arrival needs both status fields to be "A" and the unit to be "N",
                            // all compared without case. A radius in any other unit never raises
                            // OnArrival here.
                            if (string.CompareOrdinal(SysUtils.UpperCase(Summary), "A") == 0 &&
                                string.CompareOrdinal(SysUtils.UpperCase(StrSummary), "A") == 0 &&
                                string.CompareOrdinal(SysUtils.UpperCase(Field), "N") == 0)
                            {
                                dArrive = true;
                            }
                        }
                        else if (string.CompareOrdinal(SafeCopy(S, 1, 6), "$GPGSV") == 0)
                        {
                            // $GPGSV fields: number of messages, this message's number, satellites
                            // in view, then groups of four per satellite: PRN, elevation, azimuth,
                            // SNR.
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            // StrSummary holds the total message count and Summary this message's
                            // number; both stay text for the completion test below.
                            StrSummary = SafeCopy(S, 1, nPos - 1);
                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Summary = SafeCopy(S, 1, nPos - 1);
                            try
                            {
                                // Message number 1 starts a new cycle: the old TSatellite objects
                                // are freed and the list emptied. If a cycle's first message is
                                // lost, its satellites are appended to the previous cycle's list.
                                if (SysUtils.StrToInt(Summary) == 1)
                                {
                                    // Gets rid of old Sat List
                                    for (i = 0; i <= FPosition.Satellites.Count - 1; i++)
                                    {
                                        ((TSatellite)FPosition.Satellites[i]).Free();
                                    }

                                    FPosition.Satellites.Clear();
                                }
                            }
                            catch (Exception)
                            {
                                // A message number that is not an integer ends the whole call. No
                                // satellite is read and none of the change events at the end fire.
                                return;
                            }

                            S = SafeCopy(S, nPos + 1, S.Length - nPos);
                            nPos = Borland.Delphi.Units.System.Pos(",", S);
                            Field = SafeCopy(S, 1, nPos - 1);
                            try
                            {
                                // After this step S starts at the first satellite group.
                                S = SafeCopy(S, nPos + 1, S.Length - nPos);
                                // Three commas are the minimum for one more group, because PRN,
                                // elevation and azimuth each end with a comma. Example: the last
                                // group "05,40,083,46*7F" has exactly three. A remainder with
                                // fewer commas ends the loop.
                                while (CommasCount(S) >= 3)
                                {
                                    // Each group gets a new TSatellite, and the list owns it from
                                    // the moment it is added.
                                    Sat = new TSatellite();
                                    nPos = Borland.Delphi.Units.System.Pos(",", S);
                                    try
                                    {
                                        // A field that fails to parse sets that one value to 0,
                                        // and the satellite is still added.
                                        Sat.PseudoRandomCode = SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                                    }
                                    catch (Exception)
                                    {
                                        Sat.PseudoRandomCode = 0;
                                    }

                                    S = SafeCopy(S, nPos + 1, S.Length - nPos);
                                    nPos = Borland.Delphi.Units.System.Pos(",", S);
                                    try
                                    {
                                        Sat.Elevation = SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                                    }
                                    catch (Exception)
                                    {
                                        Sat.Elevation = 0;
                                    }

                                    S = SafeCopy(S, nPos + 1, S.Length - nPos);
                                    nPos = Borland.Delphi.Units.System.Pos(",", S);
                                    try
                                    {
                                        Sat.Azimuth = SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                                    }
                                    catch (Exception)
                                    {
                                        Sat.Azimuth = 0;
                                    }

                                    S = SafeCopy(S, nPos + 1, S.Length - nPos);
                                    nPos = Borland.Delphi.Units.System.Pos(",", S);
                                    // The SNR of the last group ends at "*". An empty SNR there
                                    // reads as "" and gives 0.
                                    if (nPos == 0)
                                    {
                                        nPos = Borland.Delphi.Units.System.Pos("*", S);
                                    }

                                    try
                                    {
                                        Sat.SignalToNoiseRatio = SysUtils.StrToInt(SafeCopy(S, 1, nPos - 1));
                                    }
                                    catch (Exception)
                                    {
                                        Sat.SignalToNoiseRatio = 0;
                                    }

                                    // Each satellite is added and reported through
                                    // OnSatelliteReceive as soon as its four fields are read, so a
                                    // handler sees the list only partly filled.
                                    FPosition.Satellites.Add(Sat);
                                    if (FOnSatelliteReceive != null)
                                    {
                                        FOnSatelliteReceive(this, Sat);
                                    }

                                    // This step moves past the SNR. For the last group it leaves
                                    // only the checksum digits, which have no commas and end the
                                    // loop.
                                    S = SafeCopy(S, nPos + 1, S.Length - nPos);
                                }

                                // When this message's number equals the message count, the cycle
                                // is complete and OnSatellitesReceive fires once, if at least one
                                // satellite is listed. Both numbers are compared as text, so "3"
                                // and "03" differ.
                                if (string.CompareOrdinal(Summary, "") != 0 && string.CompareOrdinal(Summary, StrSummary) == 0)
                                {
                                    if (FPosition.Satellites.Count > 0 && FOnSatellitesReceive != null)
                                    {
                                        FOnSatellitesReceive(this);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Events fire only after the whole sentence is parsed, in this order: 2D
                        // position, 3D position, latitude, longitude, altitude, speed, heading,
                        // arrival. Each reads the stored values through the getters, so a handler
                        // sees the new state. An exception thrown by a handler is caught below and
                        // skips every later event.
                        if (dLtChng || dLnChng)
                        {
                            if (FOn2DPositionChange != null)
                            {
                                FOn2DPositionChange(this, GetLatitudeAsDecimalDegrees(), GetLongitudeAsDecimalDegrees());
                            }
                        }

                        // An altitude change alone, from $GPGGA, raises the 3D event without the
                        // 2D one.
                        if (dLtChng || dLnChng || dAltChng)
                        {
                            if (FOn3DPositionChange != null)
                            {
                                FOn3DPositionChange(this, GetLatitudeAsDecimalDegrees(),
                                    GetLongitudeAsDecimalDegrees(), GetAltitude());
                            }
                        }

                        // The latitude event passes the stored parts in DMS form, while the 2D and
                        // 3D events pass signed decimal degrees.
                        if (dLtChng)
                        {
                            if (FOnLatitudeChange != null)
                            {
                                FOnLatitudeChange(this, GetLatitudeDegree(), GetLatitudeMinute(),
                                    GetLatitudeSecond(), GetLatitudeDirection());
                            }
                        }

                        if (dLnChng)
                        {
                            if (FOnLongitudeChange != null)
                            {
                                FOnLongitudeChange(this, GetLongitudeDegree(), GetLongitudeMinute(),
                                    GetLongitudeSecond(), GetLongitudeDirection());
                            }
                        }

                        // Only $GPGGA sets dAltChng.
                        if (dAltChng)
                        {
                            if (FOnAltitudeChange != null)
                            {
                                FOnAltitudeChange(this, GetAltitude());
                            }
                        }

                        // Set by the knots value, yet the handler receives km/h.
                        if (dSpdChng)
                        {
                            if (FOnSpeedChange != null)
                            {
                                FOnSpeedChange(this, GetSpeed_KMH());
                            }
                        }

                        if (dHdChng)
                        {
                            if (FOnHeadingChange != null)
                            {
                                FOnHeadingChange(this, GetHeading());
                            }
                        }

                        // DestName is empty unless $GPRMB or $GPAAM filled it in this same call.
                        if (dArrive)
                        {
                            if (FOnArrival != null)
                            {
                                FOnArrival(this, DestName, DistanceDest);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Splits an NMEA coordinate "dddmm.mmmm" into whole degrees, whole minutes and
            /// seconds. The text after "." is a fraction of a minute and becomes seconds; the last
            /// two digits before "." are minutes and the rest are degrees. Example: "4807.038"
            /// gives 48°, 7' and 38 × 60 / 1000 = 2.28". Returns false when a conversion throws,
            /// which includes an empty field; the outputs may then be half-written, and callers use
            /// them only on true.
            /// </summary>
            internal bool ExtractCoord(string strLt, ref ushort lDegree, ref ushort lMinute, [Extended] ref double lSecond)
            {
                int nPos = default;
                bool result = true;
                try
                {
                    nPos = Borland.Delphi.Units.System.Pos(".", strLt);
                    string DeciPart = default;
                    if (nPos - 1 > 0)
                    {
                        DeciPart = SafeCopy(strLt, nPos + 1, strLt.Length - nPos);
                        strLt = SafeCopy(strLt, 1, nPos - 1);
                    }
                    else
                    {
                        DeciPart = "";
                    }

                    if (DeciPart.Length > 0)
                    {
                        // The fraction's digit count sets the divisor, so ".5" and ".500" both
                        // give 30 seconds.
                        lSecond = SysUtils.StrToInt(DeciPart) * 60 / Borland.Vcl.Units.Math.Power(10d, DeciPart.Length);
                    }
                    else
                    {
                        lSecond = 0d;
                    }

                    if (strLt.Length > 2)
                    {
                        lMinute = (ushort)SysUtils.StrToInt(SafeCopy(strLt, strLt.Length - 1, 2));
                        lDegree = (ushort)SysUtils.StrToInt(SafeCopy(strLt, 1, strLt.Length - 2));
                    }
                    else
                    {
                        // With two or fewer digits before the point, the whole part is minutes and
                        // the degrees are 0. Example: "07.5" gives 0°, 7' and 30".
                        lMinute = (ushort)SysUtils.StrToInt(strLt);
                        lDegree = 0;
                    }
                }
                catch (Exception)
                {
                    // Any conversion failure, including empty text or a "." in first place, ends
                    // here.
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Splits "hhmmss.sss" into hour, minute, second and millisecond, counting digits from
            /// the right so shorter strings still work. Example: "123519.5" gives 12 h, 35 min, 19
            /// s and 500 ms, and "3519" gives 0 h, 35 min, 19 s. Returns false when a conversion
            /// throws, for instance on an empty field, and callers then keep the old time.
            /// </summary>
            internal bool ExtractUTCTime(string strUTC, ref ushort uHour, ref ushort uMinute, ref ushort uSecond,
                ref ushort uMSecond)
            {
                int nPos = default;
                bool result = true;
                try
                {
                    nPos = Borland.Delphi.Units.System.Pos(".", strUTC);
                    string DeciPart = default;
                    if (nPos > 1)
                    {
                        DeciPart = SafeCopy(strUTC, nPos + 1, strUTC.Length - nPos);
                        strUTC = SafeCopy(strUTC, 1, nPos - 1);
                    }
                    else
                    {
                        DeciPart = "";
                    }

                    if (DeciPart.Length > 0)
                    {
                        // The fraction is padded or cut to three digits, so ".5" is 500 ms.
                        uMSecond = (ushort)SysUtils.StrToInt(SafeCopy(DeciPart + "00", 1, 3));
                    }
                    else
                    {
                        uMSecond = 0;
                    }

                    // With more than four digits, the last two are seconds, the two before them
                    // minutes, and everything in front hours.
                    if (strUTC.Length > 4)
                    {
                        uSecond = (ushort)SysUtils.StrToInt(SafeCopy(strUTC, strUTC.Length - 1, 2));
                        uMinute = (ushort)SysUtils.StrToInt(SafeCopy(strUTC, strUTC.Length - 3, 2));
                        uHour = (ushort)SysUtils.StrToInt(SafeCopy(strUTC, 1, strUTC.Length - 4));
                    }
                    else if (strUTC.Length > 2)
                    {
                        // Three or four digits: seconds from the right, the rest minutes, and hour
                        // 0.
                        uSecond = (ushort)SysUtils.StrToInt(SafeCopy(strUTC, strUTC.Length - 1, 2));
                        uMinute = (ushort)SysUtils.StrToInt(SafeCopy(strUTC, 1, strUTC.Length - 2));
                        uHour = 0;
                    }
                    else
                    {
                        // One or two digits are seconds only.
                        uSecond = (ushort)SysUtils.StrToInt(strUTC);
                        uMinute = 0;
                        uHour = 0;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Reads a date from the right: the long form "ddmmyyyy" with a four-digit year, or the
            /// short form "ddmmyy", where the year gets "20" in front. Four characters or fewer
            /// return false at once. A failed conversion also returns false, and callers then keep
            /// the old date.
            /// </summary>
            internal bool ExtractUTCDate(string strDate, ref ushort dYear, ref ushort dMonth, ref ushort dDay)
            {
                bool result = true;
                try
                {
                    if (strDate.Length > 6)
                    {
                        dYear = (ushort)SysUtils.StrToInt(SafeCopy(strDate, strDate.Length - 3, 4));
                        dMonth = (ushort)SysUtils.StrToInt(SafeCopy(strDate, strDate.Length - 5, 2));
                        dDay = (ushort)SysUtils.StrToInt(SafeCopy(strDate, 1, strDate.Length - 6));
                    }
                    else if (strDate.Length > 4)
                    {
                        // Two-digit years always land between 2000 and 2099.
                        dYear = (ushort)SysUtils.StrToInt("20" + SafeCopy(strDate, strDate.Length - 1, 2));
                        dMonth = (ushort)SysUtils.StrToInt(SafeCopy(strDate, strDate.Length - 3, 2));
                        dDay = (ushort)SysUtils.StrToInt(SafeCopy(strDate, 1, strDate.Length - 4));
                    }
                    else
                    {
                        result = false;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Compares the "*hh" suffix with GetNMEACheckSum of everything before the "*". A "$"
            /// in front of the digits makes StrToInt read them as hexadecimal, the Delphi
            /// convention, so "*4A" is compared with 74. A missing "*", a "*" in first place,
            /// non-hex or extra characters after it, or any exception give false.
            /// </summary>
            internal bool CheckSumOk(string strNMEA)
            {
                int nPos = default;
                bool result = default;
                try
                {
                    string S = strNMEA;
                    nPos = Borland.Delphi.Units.System.Pos("*", S);
                    // The "*" must not be the first character, so at least one character precedes
                    // it for the checksum to cover.
                    if (nPos - 1 > 0)
                    {
                        string ChkSum = SafeCopy(S, nPos + 1, S.Length - nPos);
                        S = SafeCopy(S, 1, nPos - 1);
                        if (GetNMEACheckSum(S) == SysUtils.StrToInt("$" + ChkSum))
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                catch (Exception)
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Cuts the chunk into sentences and parses each in arrival order. When two sentences
            /// in one chunk set the same value, the later one wins. The finally block frees the
            /// list even if parsing throws.
            /// </summary>
            internal void ParseNMEA(string strNMEA)
            {
                int i = default;
                TStringList CmdList = ExtractCommands(strNMEA);
                try
                {
                    for (i = 0; i <= CmdList.Count - 1; i++)
                    {
                        ExtractPosition(CmdList[i]);
                    }
                }
                finally
                {
                    CmdList.Free();
                }
            }

            /// <summary>
            /// Appends one line per sentence to NMEA.log in the executable's folder, stamped with
            /// the local date and time in the current locale format. The file is opened and closed
            /// for every line. An I/O exception here ends the loop in ExtractCommands, which
            /// returns the sentences gathered so far, this one included.
            /// </summary>
            internal void WriteLog(string str)
            {
                string LogFile = SysUtils.ExtractFileDir(Forms.Application.ExeName) + System.IO.Path.DirectorySeparatorChar + "NMEA.log";
                // The second argument is true when the file exists, so the writer appends then and
                // creates the file otherwise.
                using (System.IO.StreamWriter Log = new System.IO.StreamWriter(LogFile, SysUtils.FileExists(LogFile)))
                {
                    Log.WriteLine(SysUtils.DateToStr(SysUtils.Date()) + " " + SysUtils.TimeToStr(SysUtils.Time()) + " " + str);
                }
            }

            /// <summary>
            /// Floored modulo: y - x·floor(y/x) takes the sign of x, unlike the % operator. The
            /// Bearing methods use it to map ArcTan2's range (-π, π] into [0, 2π). Example: y =
            /// -π/2 and x = 2π give floor(-0.25) = -1, so the result is 3π/2.
            /// </summary>
            [return: Extended]
            internal double FloatMod([Extended] double y, [Extended] double x)
            {
                return y - x * System.Math.Floor(y / x);
            }

            /// <summary>
            /// Prepares a numeric field for StrToFloat under the current locale. Each "." becomes
            /// SysUtils.DecimalSeparator, so "12.5" still parses where the separator is ",". A "-"
            /// is kept in first place, so "-34.2" stays negative. Any other character that is not
            /// a digit, such as a space, turns the whole result into "0". An empty field also gives
            /// "0". So empty fields parse as zero instead of throwing, and callers relying on the
            /// catch never see them.
            /// </summary>
            internal string ReplaceDecimalSeparator(string s)
            {
                int i = default;
                string result = "";
                for (i = 1; i <= s.Length; i++)
                {
                    if (s[i - 1] == '.')
                    {
                        // Every "." becomes the separator, so "1.2.3" yields two separators.
                        // StrToFloat then throws, and the callers' catch keeps the old value.
                        result = result + SysUtils.DecimalSeparator;
                    }
                    else
                    {
                        // Only the digits '0' to '9' pass, and a leading sign.
                        if ((s[i - 1] >= '0' && s[i - 1] <= '9') || (s[i - 1] == '-' && i == 1))
                        {
                            result = result + s[i - 1];
                        }
                        else
                        {
                            // One bad character discards everything built so far, so " 12.5" with
                            // a leading space parses as 0.
                            result = "0";
                            break;
                        }
                    }
                }

                if (string.CompareOrdinal(result, "") == 0)
                {
                    result = "0";
                }

                return result;
            }

            /// <summary>
            /// A copy with a 1-based start, as Delphi's Copy uses. It returns "" instead of a
            /// shorter string whenever the requested range runs past the end, and also for a start
            /// or length below 1 or a null string. Example: SafeCopy("ABCDEF", 2, 3) is "BCD",
            /// while SafeCopy("ABC", 2, 3) is "". The field walk relies on a length of -1 giving ""
            /// when Pos found no comma.
            /// </summary>
            internal string SafeCopy(string strText, int nStart, int nLength)
            {
                string result = default;
                if (nStart > 0 && nLength > 0)

                {
                    // The last character requested is at nStart + nLength - 1, and it must not lie
                    // past the end.
                    if (nStart + nLength - 1 <= (strText?.Length ?? 0))
                    {
                        result = strText.Substring(nStart - 1, nLength);
                    }
                    else
                    {
                        result = "";
                    }
                }
                else
                {
                    result = "";
                }

                return result;
            }

            /// <summary>
            /// Exact equality with no tolerance. The parse code uses it to decide whether a value
            /// changed, so any bit difference counts as a change.
            /// </summary>
            internal bool CompareFloats([Extended] double Value1, [Extended] double Value2)
            {
                bool result = default;
                if (Value1 == Value2)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                return result;
            }

            /// <summary>
            /// Counts every comma in the text. The $GPGSV loop uses it to decide whether another
            /// satellite group follows.
            /// </summary>
            internal int CommasCount(string str)
            {
                int i = default;
                int result = 0;
                for (i = 1; i <= str.Length; i++)
                {
                    if (str[i - 1] == ',')
                    {
                        result++;
                    }
                }

                return result;
            }

            /// <summary>
            /// True when a top-level window of class "TAppBuilder" exists, found through the Win32
            /// FindWindow call with no title filter.
            /// </summary>
            internal bool RunningInTheIDE()
            {
                bool result = Windows.FindWindow("TAppBuilder", null) != 0;
                return result;
            }

            /// <summary>
            /// Runs last in the constructor. At design time, or when FRegistered is true, it does
            /// nothing. Otherwise it beeps and shows an information dialog. When RunningInTheIDE is
            /// false it then shows a second dialog and calls Application.Terminate. The dialogs are
            /// modal, so construction waits until they are closed.
            /// </summary>
            internal void DoRegistrationCheck()
            {
                if ((TComponentHelper.get_ComponentState(this) & TComponentState.csDesigning) == 0 && !FRegistered)
                {
                    SysUtils.Beep();
                    Dialogs.MessageDlg("AlroTec - Demo version by Pelnotix Soft.",
                        TMsgDlgType.mtInformation, TMsgDlgButtons.mbOK, 0);
                    if (!RunningInTheIDE())
                    {
                        Dialogs.MessageDlg("AlroTec - Demo version runs only with Delphi or C++Builder IDE.",
                            TMsgDlgType.mtInformation, TMsgDlgButtons.mbOK, 0);
                        Forms.Application.Terminate();
                    }
                }
            }

            /// <summary>
            /// Takes effect for the next sentence checked, including one whose start is already
            /// held in FDelayedData.
            /// </summary>
            protected internal bool ForceCheckSum
            {
                get
                {
                    return FForceCheckSum;
                }
                set { FForceCheckSum = value; }
            }

            /// <summary>
            /// Applies to sentences cut out from the next FeedGPSReceiver call on.
            /// </summary>
            protected internal bool NMEALog
            {
                get
                {
                    return FNMEALog;
                }
                set { FNMEALog = value; }
            }

            /// <summary>
            /// Changing the set affects only sentences cut out later; values already parsed stay as
            /// they are.
            /// </summary>
            protected internal TNMEACommands Commands
            {
                get
                {
                    return FCommands;
                }
                set { FCommands = value; }
            }

            /// <summary>
            /// The accessors are synchronized, so each call locks on this instance. The parsing
            /// code reads the handler slots directly, without that lock.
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
            /// Fires from FeedGPSReceiver after each chunk is parsed, whether or not the chunk held
            /// a complete sentence. Each event in this class holds one handler: add replaces the
            /// current handler instead of combining, and remove clears the slot only when given the
            /// handler now stored. BrowsableAttribute(false) hides it from the property browser.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TNotifyEvent OnReceive
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnReceive(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    // A remove call with a different handler leaves the stored one in place.
                    if (get_OnReceive() == value)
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
            /// Raised when a sentence changed the stored latitude, or flipped its hemisphere while
            /// the latitude was not zero. Passes degree, minute, second and direction. Same
            /// single-handler add and remove rule as OnReceive.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TPositionChangeEvent OnLatitudeChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnLatitudeChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnLatitudeChange() == value)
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
            /// Longitude counterpart of OnLatitudeChange, with the same trigger rules.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TPositionChangeEvent OnLongitudeChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnLongitudeChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnLongitudeChange() == value)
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
            /// Raised by $GPGGA when the altitude value changes, passing the new value in the
            /// receiver's unit. An empty altitude field counts as 0.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TParamChangeEvent OnAltitudeChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnAltitudeChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnAltitudeChange() == value)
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
            /// Raised when the knots value from $GPVTG or $GPRMC changes, but it passes
            /// GetSpeed_KMH, the km/h value.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TParamChangeEvent OnSpeedChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnSpeedChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnSpeedChange() == value)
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
            /// Raised by $GPVTG or $GPRMC when the stored heading changes.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TParamChangeEvent OnHeadingChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnHeadingChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnHeadingChange() == value)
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
            /// Raised when latitude or longitude changed. Both are passed as signed decimal degrees
            /// from DMSToDecimalDegrees, with South and East negative.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TShortPositionChangeEvent OnPosition2DChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnPosition2DChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnPosition2DChange() == value)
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
            /// Raised when latitude, longitude or altitude changed; passes decimal latitude,
            /// decimal longitude and altitude.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TShortPosition3DChangeEvent OnPosition3DChange
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnPosition3DChange(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnPosition3DChange() == value)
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
            /// Raised once per satellite group read from $GPGSV, with the new TSatellite already in
            /// the list. That object is freed when the next cycle starts.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TSatelliteReceiveEvent OnSatelliteReceive
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnSatelliteReceive(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnSatelliteReceive() == value)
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
            /// Raised after the last $GPGSV message of a cycle, if the list is not empty.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TNotifyEvent OnSatellitesReceive
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnSatellitesReceive(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnSatellitesReceive() == value)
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
            /// Raised by an arrival status in $GPRMB or $GPAAM. Passes the destination name and,
            /// for $GPAAM only, the arrival radius; $GPRMB passes 0.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            protected internal event TArrivalEvent OnArrival
            {
                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add { set_OnArrival(value); }

                [System.Runtime.CompilerServices.MethodImpl(System
                    .Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    if (get_OnArrival() == value)
                    {
                        set_OnArrival(null);
                    }
                }
            }

            /// <summary>
            /// XOR of every character after the first, so the leading "$" is left out: the result
            /// starts as str[1] and the loop runs from str[2] to the end. Example: "$AB" gives 0x41
            /// XOR 0x42 = 0x03. The caller passes the text before "*". A string shorter than two
            /// characters throws, and CheckSumOk turns that into false.
            /// </summary>
            protected internal int GetNMEACheckSum(string str)
            {
                int i = default, result = default;
                result = str[1];
                for (i = 3; i <= str.Length; i++)
                {
                    result = result ^ str[i - 1];
                }

                return result;
            }

            /// <summary>
            /// Component version, fixed at 3.1 by the constructor and hidden from the property
            /// browser.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(false)]
            public double Version
            {
                get
                {
                    return FVersion;
                }
            }

            /// <summary>
            /// The helper's Create runs first so the component state exists. Then the owned
            /// records, defaults and handler slots are set, and DoRegistrationCheck runs last
            /// because it may end the application.
            /// </summary>
            public TQuaviTec(System.ComponentModel.Component AOwner)
            {
                TComponentHelper.Create(this, AOwner);
                FRegistered = false;
                FPosition = new TGPSPosition();
                FReceiverStatus = new TReceiverStatus();
                FNavigationInfo = new TNavigationInfo();
                // Defaults: checksums enforced, logging off, and no saved tail.
                FForceCheckSum = true;
                FNMEALog = false;
                // All eleven sentence types start enabled.
                FCommands = TNMEACommands.GPAAM | TNMEACommands.GPBWC | TNMEACommands.GPGGA |
                    TNMEACommands.GPGLL | TNMEACommands.GPMSS | TNMEACommands.GPRMB |
                    TNMEACommands.GPRMC | TNMEACommands.GPGSA | TNMEACommands.GPGSV |
                    TNMEACommands.GPVTG | TNMEACommands.GPZDA;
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
                // Runs after every field is set, so the instance is complete even if the
                // application is being terminated.
                DoRegistrationCheck();
            }

            /// <summary>
            /// Frees the three owned records, then disposes the base component; Disposed_ makes
            /// repeated calls do nothing. Objects from GetPosition, GetReceiverStatus or
            /// GetNavigationInfo must not be used after this.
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
            /// Entry point for receiver data. A chunk need not line up with sentence boundaries.
            /// Splitting, parsing and every change event run synchronously inside this call, before
            /// OnReceive.
            /// </summary>
            public void FeedGPSReceiver(string strNMEA)
            {
                FData = strNMEA;
                ParseNMEA(FData);
                // OnReceive comes last, so its handler sees all values from this chunk already
                // stored.
                if (FOnReceive != null)
                {
                    FOnReceive(this);
                }
            }

            /// <summary>
            /// Returns the FPosition field, the record parsing keeps writing on each
            /// FeedGPSReceiver call.
            /// </summary>
            public TGPSPosition GetPosition()
            {
                return FPosition;
            }

            /// <summary>
            /// Signed decimal degrees from the stored DMS parts, North positive and South negative.
            /// Example: 48°7'2.28" S gives about -48.1173.
            /// </summary>
            [return: Extended]
            public double GetLatitudeAsDecimalDegrees()
            {
                return DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute,
                    FPosition.Latitude_Second, FPosition.Latitude_Direction);
            }

            /// <summary>
            /// Under this class's rule East is negative and West positive.
            /// </summary>
            [return: Extended]
            public double GetLongitudeAsDecimalDegrees()
            {
                return DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction);
            }

            /// <summary>
            /// Degrees times π/180. Example: -48.1173° gives about -0.8398 rad.
            /// </summary>
            [return: Extended]
            public double GetLatitudeAsRadians()
            {
                return GetLatitudeAsDecimalDegrees() * System.Math.PI / 180d;
            }

            /// <summary>
            /// Same conversion for the longitude, keeping its sign rule.
            /// </summary>
            [return: Extended]
            public double GetLongitudeAsRadians()
            {
                return GetLongitudeAsDecimalDegrees() * System.Math.PI / 180d;
            }

            /// <summary>
            /// Copies the four stored latitude parts into the caller's variables; the ushort fields
            /// widen to int.
            /// </summary>
            public void GetLatitudeParams(ref int Degree, ref int Minute, [Extended] ref double Second,
                ref TCardinalPoint Direction)
            {
                Degree = FPosition.Latitude_Degree;
                Minute = FPosition.Latitude_Minute;
                Second = FPosition.Latitude_Second;
                Direction = FPosition.Latitude_Direction;
            }

            /// <summary>
            /// Longitude counterpart of GetLatitudeParams.
            /// </summary>
            public void GetLongitudeParams(ref int Degree, ref int Minute, [Extended] ref double Second,
                ref TCardinalPoint Direction)
            {
                Degree = FPosition.Longitude_Degree;
                Minute = FPosition.Longitude_Minute;
                Second = FPosition.Longitude_Second;
                Direction = FPosition.Longitude_Direction;
            }

            /// <summary>
            /// The single-part getters below return stored values unchanged; each is only as fresh
            /// as the last sentence that wrote it.
            /// </summary>
            public int GetLatitudeDegree()
            {
                return FPosition.Latitude_Degree;
            }

            public int GetLatitudeMinute()
            {
                return FPosition.Latitude_Minute;
            }

            /// <summary>
            /// Seconds keep the fraction ExtractCoord derived from the minute digits.
            /// </summary>
            [return: Extended]
            public double GetLatitudeSecond()
            {
                return FPosition.Latitude_Second;
            }

            /// <summary>
            /// The direction keeps its last non-empty value, since an empty direction field never
            /// changes it.
            /// </summary>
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

            [return: Extended]
            public double GetLongitudeSecond()
            {
                return FPosition.Longitude_Second;
            }

            public TCardinalPoint GetLongitudeDirection()
            {
                return FPosition.Longitude_Direction;
            }

            /// <summary>
            /// The count from $GPGGA; it can differ from the number of entries in GetSatellites,
            /// which come from $GPGSV.
            /// </summary>
            public int GetSatelliteCount()
            {
                return FPosition.Satellite_Count;
            }

            /// <summary>
            /// Returns the list of TSatellite objects. Its entries are freed and the list cleared
            /// when the next $GPGSV message number 1 arrives, so callers should copy what they
            /// keep.
            /// </summary>
            public TList GetSatellites()
            {
                return FPosition.Satellites;
            }

            /// <summary>
            /// Direction of the magnetic variation from $GPRMC; the variation value itself comes
            /// from GetMagnetic_Variation.
            /// </summary>
            public TCardinalPoint GetDeclination()
            {
                return FPosition.Declination;
            }

            /// <summary>
            /// Altitude from $GPGGA in the receiver's unit; an empty field gives 0.
            /// </summary>
            [return: Extended]
            public double GetAltitude()
            {
                return FPosition.Altitude;
            }

            /// <summary>
            /// The km/h value comes either straight from $GPVTG or from knots converted in the
            /// $GPRMC branch, whichever wrote last.
            /// </summary>
            [return: Extended]
            public double GetSpeed_KMH()
            {
                return FPosition.Speed_KMH;
            }

            /// <summary>
            /// The knots value is the one that drives OnSpeedChange.
            /// </summary>
            [return: Extended]
            public double GetSpeed_Knots()
            {
                return FPosition.Speed_Knots;
            }

            /// <summary>
            /// Written by both $GPVTG and $GPRMC, so the later sentence decides it.
            /// </summary>
            [return: Extended]
            public double GetHeading()
            {
                return FPosition.Heading;
            }

            /// <summary>
            /// Builds a TDateTime from the stored UTC parts. Date and time come from different
            /// sentences, so they may belong to different moments.
            /// </summary>
            public TDateTime GetUTCDateTime()
            {
                TDateTime result = default;
                try
                {
                    result = DateUtils.EncodeDateTime(FPosition.Year, FPosition.Month, FPosition.Day,
                        FPosition.Hour, FPosition.Minute, FPosition.Second, FPosition.Millisecond);
                }
                catch (Exception)
                {
                    // When the parts form no valid date and time, such as a month of 0,
                    // EncodeDateTime throws and the default value is returned.
                    result = default;
                }

                return result;
            }

            /// <summary>
            /// Bias values are minutes, with UTC = local + bias, so local = UTC - bias / 1440 days.
            /// Example: Bias -60 with StandardBias 0 gives UTC plus one hour. Return values 0 (a zone
            /// without daylight saving) and 1 select standard time, 2 daylight time; any other
            /// value gives 0.
            /// </summary>
            public TDateTime GetLocalDateTime()
            {
                TDateTime result = default;
                _TIME_ZONE_INFORMATION zi = default;
                // The zone information comes from this computer's settings, not from the
                // receiver's position.
                switch (Windows.GetTimeZoneInformation(out zi))
                {
                    case 0:
                    case 1:
                        result = GetUTCDateTime() - (zi.StandardBias + zi.Bias) / 1440d;
                        break;
                    case 2:
                        result = GetUTCDateTime() - (zi.DaylightBias + zi.Bias) / 1440d;
                        break;
                    default:
                        result = 0d;
                        break;
                }

                return result;
            }

            /// <summary>
            /// Magnetic variation from $GPRMC as sent, without its direction applied.
            /// </summary>
            [return: Extended]
            public double GetMagnetic_Variation()
            {
                return FPosition.Magnetic_Variation;
            }

            /// <summary>
            /// Magnetic heading from $GPVTG.
            /// </summary>
            [return: Extended]
            public double GetMagnetic_Heading()
            {
                return FPosition.Magnetic_Heading;
            }

            /// <summary>
            /// PDOP, HDOP and VDOP getters return the last values read; HDOP can come from $GPGGA
            /// or $GPGSA.
            /// </summary>
            [return: Extended]
            public double GetPDOP()
            {
                return FPosition.PDOP;
            }

            [return: Extended]
            public double GetHDOP()
            {
                return FPosition.HDOP;
            }

            [return: Extended]
            public double GetVDOP()
            {
                return FPosition.VDOP;
            }

            /// <summary>
            /// Geoid height from $GPGGA.
            /// </summary>
            [return: Extended]
            public double GetGeo_Height()
            {
                return FPosition.Geo_Height;
            }

            /// <summary>
            /// Returns the last chunk fed, not a single sentence.
            /// </summary>
            public string GetRawData()
            {
                return FData;
            }

            /// <summary>
            /// Fix value: the quality number from $GPGGA. $GPGLL and $GPRMC set it to 0 for a
            /// status other than "A" and raise 0 to 1 for "A".
            /// </summary>
            public ushort IsFix()
            {
                return FPosition.Fix;
            }

            /// <summary>
            /// 2 for manual selection "M" in $GPGSA, 1 otherwise.
            /// </summary>
            public ushort GetMode1()
            {
                return FPosition.Mode1;
            }

            /// <summary>
            /// The fix type field from $GPGSA, as an integer.
            /// </summary>
            public ushort GetMode2()
            {
                return FPosition.Mode2;
            }

            /// <summary>
            /// Returns the FReceiverStatus field, filled by $GPMSS.
            /// </summary>
            public TReceiverStatus GetReceiverStatus()
            {
                return FReceiverStatus;
            }

            /// <summary>
            /// Returns the FNavigationInfo field, filled by $GPBWC and $GPRMB.
            /// </summary>
            public TNavigationInfo GetNavigationInfo()
            {
                return FNavigationInfo;
            }

            /// <summary>
            /// Uses 0.5397 knots per km/h. KnotsToKmh divides by the same factor, so a round trip
            /// returns the input. Example: 18.53 km/h gives about 10.0 knots.
            /// </summary>
            [return: Extended]
            public double KmhToKnots([Extended] double pSpeed)
            {
                return 0.5397 * pSpeed;
            }

            /// <summary>
            /// Inverse of KmhToKnots; the $GPRMC branch uses it to fill Speed_KMH.
            /// </summary>
            [return: Extended]
            public double KnotsToKmh([Extended] double pSpeed)
            {
                return pSpeed / 0.5397;
            }

            /// <summary>
            /// Statute mile of 1.609344 km; the Distance_Miles methods use it.
            /// </summary>
            [return: Extended]
            public double KmToMiles([Extended] double pDist)
            {
                return pDist / 1.609344;
            }

            /// <summary>
            /// Inverse of KmToMiles with the same factor.
            /// </summary>
            [return: Extended]
            public double MilesToKm([Extended] double pDist)
            {
                return pDist * 1.609344;
            }

            /// <summary>
            /// Nautical mile of 1.852 km.
            /// </summary>
            [return: Extended]
            public double NauticalMilesToKm([Extended] double pDist)
            {
                return 1.852 * pDist;
            }

            /// <summary>
            /// Inverse of NauticalMilesToKm.
            /// </summary>
            [return: Extended]
            public double KmToNauticalMiles([Extended] double pDist)
            {
                return pDist / 1.852;
            }

            /// <summary>
            /// Degrees plus minutes / 60 plus seconds / 3600, negated for East and South. Example:
            /// 11°31'0" E gives -(11 + 31/60), about -11.5167. The DecimalDegreesToDMS methods map
            /// negative values back to South and East, so the two directions agree.
            /// </summary>
            [return: Extended]
            public double DMSToDecimalDegrees(int Degree, int Minute, [Extended] double Second,
                TCardinalPoint Direction)
            {
                double result = default;
                result = Degree + Minute / 60d + Second / 3600d;
                // North and West keep the positive sign.
                if (Direction == TCardinalPoint.cpEast || Direction == TCardinalPoint.cpSouth)
                {
                    result = -1d * result;
                }

                return result;
            }

            /// <summary>
            /// Goes through DMSToDecimalDegrees and then multiplies by π/180, so the same sign rule
            /// applies.
            /// </summary>
            [return: Extended]
            public double DMSToRadians(int Degree, int Minute, [Extended] double Second, TCardinalPoint Direction)
            {
                return DMSToDecimalDegrees(Degree, Minute, Second, Direction) * System.Math.PI / 180d;
            }

            /// <summary>
            /// Degrees times π/180; no wrapping to a range.
            /// </summary>
            [return: Extended]
            public double DecimalDegreesToRadians([Extended] double Degree)
            {
                return Degree * System.Math.PI / 180d;
            }

            /// <summary>
            /// Radians times 180/π; no wrapping to a range.
            /// </summary>
            [return: Extended]
            public double RadiansToDecimalDegrees([Extended] double Radian)
            {
                return Radian * 180d / System.Math.PI;
            }

            /// <summary>
            /// Inverse of DMSToDecimalDegrees for latitude: the sign picks the direction and the
            /// absolute value is split by truncation. Example: -48.1173 gives South, 48°, a
            /// DecMinute of 7.038, then 7' and about 2.28".
            /// </summary>
            public void LatitudeDecimalDegreesToDMS([Extended] double DecDegree, ref int Degree, ref int Minute,
                [Extended] ref double Second, ref TCardinalPoint Direction)
            {
                if (DecDegree < 0)
                {
                    Direction = TCardinalPoint.cpSouth;
                }
                else
                {
                    Direction = TCardinalPoint.cpNorth;
                }

                DecDegree = System.Math.Abs(DecDegree);
                // Int truncates toward zero, which after Abs equals floor; Round only turns the
                // already whole value into an int.
                Degree = (int)System.Math.Round(Borland.Delphi.Units.System.Int(DecDegree));
                // The leftover fraction of a degree, times 60, is the minutes with their fraction.
                double DecMinute = (DecDegree - Degree) * 60d;
                Minute = (int)System.Math.Round(Borland.Delphi.Units.System.Int(DecMinute));
                // The leftover fraction of a minute, times 60, is the seconds, kept unrounded.
                Second = (DecMinute - Minute) * 60d;
            }

            /// <summary>
            /// Converts to degrees first, so the latitude sign rule applies unchanged.
            /// </summary>
            public void LatitudeRadiansToDMS([Extended] double Radian, ref int Degree, ref int Minute,
                [Extended] ref double Second, ref TCardinalPoint Direction)
            {
                LatitudeDecimalDegreesToDMS(RadiansToDecimalDegrees(Radian), ref Degree, ref Minute, ref Second, ref Direction);
            }

            /// <summary>
            /// Same split as for latitude, but negative values map to East and zero or positive to
            /// West, matching DMSToDecimalDegrees.
            /// </summary>
            public void LongitudeDecimalDegreesToDMS([Extended] double DecDegree, ref int Degree, ref int Minute,
                [Extended] ref double Second, ref TCardinalPoint Direction)
            {
                if (DecDegree < 0)
                {
                    Direction = TCardinalPoint.cpEast;
                }
                else
                {
                    Direction = TCardinalPoint.cpWest;
                }

                DecDegree = System.Math.Abs(DecDegree);
                Degree = (int)System.Math.Round(Borland.Delphi.Units.System.Int(DecDegree));
                double DecMinute = (DecDegree - Degree) * 60d;
                Minute = (int)System.Math.Round(Borland.Delphi.Units.System.Int(DecMinute));
                Second = (DecMinute - Minute) * 60d;
            }

            /// <summary>
            /// Converts to degrees first, then uses the longitude sign rule.
            /// </summary>
            public void LongitudeRadiansToDMS([Extended] double Radian, ref int Degree, ref int Minute,
                [Extended] ref double Second, ref TCardinalPoint Direction)
            {
                LongitudeDecimalDegreesToDMS(RadiansToDecimalDegrees(Radian), ref Degree, ref Minute, ref Second, ref Direction);
            }

            /// <summary>
            /// Great-circle distance by the spherical law of cosines. With colatitudes π/2 - lat,
            /// the ArcCos argument is the cosine of the central angle, which is then scaled by
            /// RADIUS_EARTH. Example: two points on the equator 90° apart give ArcCos(0) = π/2, so
            /// the result is RADIUS_EARTH · π/2; identical points give ArcCos(1) = 0. The sign rule
            /// does not matter, since only the longitude difference enters.
            /// </summary>
            [return: Extended]
            public double Distance_KM(int Latitude_Degree1, int Latitude_Minute1, [Extended] double Latitude_Second1,
                TCardinalPoint Latitude_Direction1, int Longitude_Degree1, int Longitude_Minute1,
                [Extended] double Longitude_Second1, TCardinalPoint Longitude_Direction1, int Latitude_Degree2,
                int Latitude_Minute2, [Extended] double Latitude_Second2, TCardinalPoint Latitude_Direction2,
                int Longitude_Degree2, int Longitude_Minute2, [Extended] double Longitude_Second2,
                TCardinalPoint Longitude_Direction2)
            {
                double Latitude1 = DMSToRadians(Latitude_Degree1, Latitude_Minute1, Latitude_Second1,
                    Latitude_Direction1);
                double Longitude1 = DMSToRadians(Longitude_Degree1, Longitude_Minute1, Longitude_Second1,
                    Longitude_Direction1);
                double Latitude2 = DMSToRadians(Latitude_Degree2, Latitude_Minute2, Latitude_Second2,
                    Latitude_Direction2);
                double Longitude2 = DMSToRadians(Longitude_Degree2, Longitude_Minute2, Longitude_Second2,
                    Longitude_Direction2);
                // cos(π/2 - lat) equals sin(lat), so this is the usual sin·sin + cos·cos·cos(Δlon)
                // form, and the result is in the unit of RADIUS_EARTH.
                return Units.QuaviTec.RADIUS_EARTH * Borland.Vcl.Units.Math.ArcCos(Borland.Delphi.Units.System.Cos(System.Math.PI / 2 - Latitude1)
                    * Borland.Delphi.Units.System.Cos(System.Math.PI / 2 - Latitude2)
                    + Borland.Delphi.Units.System.Sin(System.Math.PI / 2 - Latitude1) * Borland.Delphi.Units.System.Sin(System.Math.PI / 2 - Latitude2)
                    * Borland.Delphi.Units.System.Cos(Longitude1 - Longitude2));
            }

            /// <summary>
            /// Same formula for signed decimal degrees, converted to radians first.
            /// </summary>
            [return: Extended]
            public double Distance_KM([Extended] double Latitude1, [Extended] double Longitude1,
                [Extended] double Latitude2, [Extended] double Longitude2)
            {
                Latitude1 = DecimalDegreesToRadians(Latitude1);
                Longitude1 = DecimalDegreesToRadians(Longitude1);
                Latitude2 = DecimalDegreesToRadians(Latitude2);
                Longitude2 = DecimalDegreesToRadians(Longitude2);
                return Units.QuaviTec.RADIUS_EARTH * Borland.Vcl.Units.Math.ArcCos(Borland.Delphi.Units.System.Cos(System.Math.PI / 2 - Latitude1)
                    * Borland.Delphi.Units.System.Cos(System.Math.PI / 2 - Latitude2)
                    + Borland.Delphi.Units.System.Sin(System.Math.PI / 2 - Latitude1) * Borland.Delphi.Units.System.Sin(System.Math.PI / 2 - Latitude2)
                    * Borland.Delphi.Units.System.Cos(Longitude1 - Longitude2));
            }

            /// <summary>
            /// Distance from the stored position to the given point, using the DMS overload.
            /// </summary>
            [return: Extended]
            public double DistanceTo_KM(int Latitude_Degree, int Latitude_Minute, [Extended] double Latitude_Second,
                TCardinalPoint Latitude_Direction, int Longitude_Degree, int Longitude_Minute,
                [Extended] double Longitude_Second, TCardinalPoint Longitude_Direction)
            {
                return Distance_KM(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second,
                    FPosition.Latitude_Direction, FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction, Latitude_Degree, Latitude_Minute,
                    Latitude_Second, Latitude_Direction, Longitude_Degree, Longitude_Minute, Longitude_Second,
                    Longitude_Direction);
            }

            /// <summary>
            /// Converts the stored position to decimal degrees first, so the arguments must follow
            /// the same sign rule: South and East negative.
            /// </summary>
            [return: Extended]
            public double DistanceTo_KM([Extended] double Latitude, [Extended] double Longitude)
            {
                double lLat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute,
                    FPosition.Latitude_Second, FPosition.Latitude_Direction);
                double lLon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction);
                return Distance_KM(lLat, lLon, Latitude, Longitude);
            }

            /// <summary>
            /// Distance_KM converted with KmToMiles, in statute miles, not nautical.
            /// </summary>
            [return: Extended]
            public double Distance_Miles(int Latitude_Degree1, int Latitude_Minute1,
                [Extended] double Latitude_Second1, TCardinalPoint Latitude_Direction1, int Longitude_Degree1,
                int Longitude_Minute1, [Extended] double Longitude_Second1, TCardinalPoint Longitude_Direction1,
                int Latitude_Degree2, int Latitude_Minute2, [Extended] double Latitude_Second2,
                TCardinalPoint Latitude_Direction2, int Longitude_Degree2, int Longitude_Minute2,
                [Extended] double Longitude_Second2, TCardinalPoint Longitude_Direction2)
            {
                return KmToMiles(Distance_KM(Latitude_Degree1, Latitude_Minute1, Latitude_Second1,
                    Latitude_Direction1, Longitude_Degree1, Longitude_Minute1, Longitude_Second1, Longitude_Direction1,
                    Latitude_Degree2, Latitude_Minute2, Latitude_Second2, Latitude_Direction2, Longitude_Degree2,
                    Longitude_Minute2, Longitude_Second2, Longitude_Direction2));
            }

            /// <summary>
            /// Decimal-degree form of Distance_Miles.
            /// </summary>
            [return: Extended]
            public double Distance_Miles([Extended] double Latitude1, [Extended] double Longitude1,
                [Extended] double Latitude2, [Extended] double Longitude2)
            {
                return KmToMiles(Distance_KM(Latitude1, Longitude1, Latitude2, Longitude2));
            }

            /// <summary>
            /// Statute miles from the stored position to the given DMS point.
            /// </summary>
            [return: Extended]
            public double DistanceTo_Miles(int Latitude_Degree, int Latitude_Minute, [Extended] double Latitude_Second,
                TCardinalPoint Latitude_Direction, int Longitude_Degree, int Longitude_Minute,
                [Extended] double Longitude_Second, TCardinalPoint Longitude_Direction)
            {
                return KmToMiles(DistanceTo_KM(Latitude_Degree, Latitude_Minute, Latitude_Second, Latitude_Direction,
                    Longitude_Degree, Longitude_Minute, Longitude_Second, Longitude_Direction));
            }

            /// <summary>
            /// Statute miles from the stored position to the given decimal point, with South and
            /// East negative.
            /// </summary>
            [return: Extended]
            public double DistanceTo_Miles([Extended] double Latitude, [Extended] double Longitude)
            {
                double lLat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute,
                    FPosition.Latitude_Second, FPosition.Latitude_Direction);
                double lLon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction);
                return Distance_Miles(lLat, lLon, Latitude, Longitude);
            }

            /// <summary>
            /// Initial great-circle bearing from point 1 to point 2, in degrees from 0 up to but
            /// not including 360. With East negative in this class, Longitude1 - Longitude2 is
            /// positive when point 2 lies further east. Example: from 0°,0° to 0°N 1°E the
            /// longitudes are 0 and -1°, giving ArcTan2(sin 1°, 0) = π/2, which is 90°.
            /// </summary>
            [return: Extended]
            public double Bearing(int Latitude_Degree1, int Latitude_Minute1, [Extended] double Latitude_Second1,
                TCardinalPoint Latitude_Direction1, int Longitude_Degree1, int Longitude_Minute1,
                [Extended] double Longitude_Second1, TCardinalPoint Longitude_Direction1, int Latitude_Degree2,
                int Latitude_Minute2, [Extended] double Latitude_Second2, TCardinalPoint Latitude_Direction2,
                int Longitude_Degree2, int Longitude_Minute2, [Extended] double Longitude_Second2,
                TCardinalPoint Longitude_Direction2)
            {
                double Latitude1 = DMSToRadians(Latitude_Degree1, Latitude_Minute1, Latitude_Second1,
                    Latitude_Direction1);
                double Longitude1 = DMSToRadians(Longitude_Degree1, Longitude_Minute1, Longitude_Second1,
                    Longitude_Direction1);
                double Latitude2 = DMSToRadians(Latitude_Degree2, Latitude_Minute2, Latitude_Second2,
                    Latitude_Direction2);
                double Longitude2 = DMSToRadians(Longitude_Degree2, Longitude_Minute2, Longitude_Second2,
                    Longitude_Direction2);
                // FloatMod with 2π turns ArcTan2's (-π, π] into [0, 2π) before the conversion to
                // degrees, so due west comes out as 270 instead of -90.
                return RadiansToDecimalDegrees(FloatMod(
                    Borland.Vcl.Units.Math.ArcTan2(Borland.Delphi.Units.System.Sin(Longitude1 - Longitude2) * Borland.Delphi.Units.System.Cos(Latitude2),
                        Borland.Delphi.Units.System.Cos(Latitude1) * Borland.Delphi.Units.System.Sin(Latitude2)
                                                                       - Borland.Delphi.Units.System.Sin(Latitude1)
                                                                       * Borland.Delphi.Units.System.Cos(Latitude2)
                                                                       * Borland.Delphi.Units.System.Cos(Longitude2 - Longitude1)),
                    2 * System.Math.PI));
            }

            /// <summary>
            /// Same bearing for signed decimal degrees, converted to radians first.
            /// </summary>
            [return: Extended]
            public double Bearing([Extended] double Latitude1, [Extended] double Longitude1, [Extended] double Latitude2,
                [Extended] double Longitude2)
            {
                Latitude1 = DecimalDegreesToRadians(Latitude1);
                Longitude1 = DecimalDegreesToRadians(Longitude1);
                Latitude2 = DecimalDegreesToRadians(Latitude2);
                Longitude2 = DecimalDegreesToRadians(Longitude2);
                return RadiansToDecimalDegrees(FloatMod(
                    Borland.Vcl.Units.Math.ArcTan2(Borland.Delphi.Units.System.Sin(Longitude1 - Longitude2) * Borland.Delphi.Units.System.Cos(Latitude2),
                        Borland.Delphi.Units.System.Cos(Latitude1) * Borland.Delphi.Units.System.Sin(Latitude2)
                                                                       - Borland.Delphi.Units.System.Sin(Latitude1)
                                                                       * Borland.Delphi.Units.System.Cos(Latitude2)
                                                                       * Borland.Delphi.Units.System.Cos(Longitude2 - Longitude1)),
                    2 * System.Math.PI));
            }

            /// <summary>
            /// Bearing from the stored position to the given DMS point.
            /// </summary>
            [return: Extended]
            public double BearingTo(int Latitude_Degree, int Latitude_Minute, [Extended] double Latitude_Second,
                TCardinalPoint Latitude_Direction, int Longitude_Degree, int Longitude_Minute,
                [Extended] double Longitude_Second, TCardinalPoint Longitude_Direction)
            {
                return Bearing(FPosition.Latitude_Degree, FPosition.Latitude_Minute, FPosition.Latitude_Second,
                    FPosition.Latitude_Direction, FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction, Latitude_Degree, Latitude_Minute,
                    Latitude_Second, Latitude_Direction, Longitude_Degree, Longitude_Minute, Longitude_Second,
                    Longitude_Direction);
            }

            /// <summary>
            /// Bearing from the stored position to a decimal point; the arguments follow the same
            /// sign rule.
            /// </summary>
            [return: Extended]
            public double BearingTo([Extended] double Latitude, [Extended] double Longitude)
            {
                double lLat = DMSToDecimalDegrees(FPosition.Latitude_Degree, FPosition.Latitude_Minute,
                    FPosition.Latitude_Second, FPosition.Latitude_Direction);
                double lLon = DMSToDecimalDegrees(FPosition.Longitude_Degree, FPosition.Longitude_Minute,
                    FPosition.Longitude_Second, FPosition.Longitude_Direction);
                return Bearing(lLat, lLon, Latitude, Longitude);
            }

            /// <summary>
            /// From here on the members are component plumbing: each forwards to TComponentHelper,
            /// TPersistentHelper or TObjectHelper, passing this instance.
            /// </summary>
            [return: Borland.Vcl.TComponentName]
            protected internal string GetName()
            {
                return TComponentHelper.GetName(this);
            }

            /// <summary>
            /// The get_ and set_ pairs marked SpecialName act as the Name property's accessors for
            /// callers that bind by those names.
            /// </summary>
            [System.Runtime.CompilerServices.SpecialName]
            [return: Borland.Vcl.TComponentName]
            public string get_Name()
            {
                return GetName();
            }

            protected internal virtual void SetName([In] [Borland.Vcl.TComponentName] string NewName)
            {
                TComponentHelper.SetName(this, NewName);
            }

            /// <summary>
            /// Explicit interface members route helper callbacks through the virtual methods, so a
            /// subclass that overrides SetName, Loaded and the like also receives calls made
            /// through the helper interface.
            /// </summary>
            void Borland.Vcl.TComponentHelper.__Interface.SetName(string NewName)
            {
                this.SetName(NewName);
            }

            [System.Runtime.CompilerServices.SpecialName]
            public void set_Name([In] [Borland.Vcl.TComponentName] string NewName)
            {
                SetName(NewName);
            }

            /// <summary>
            /// Whether Name is written when the component is streamed is left to TComponentHelper.
            /// </summary>
            public bool stored_Name()
            {
                return TComponentHelper.stored_Name(this);
            }

            [return: Borland.Vcl.Variant]
            protected internal object GetTag()
            {
                return TComponentHelper.GetTag(this);
            }

            /// <summary>
            /// Shown in the property browser; its value is kept by TComponentHelper, not in a field
            /// of this class.
            /// </summary>
            [System.ComponentModel.BrowsableAttribute(true)]
            [Borland.Vcl.Variant]
            public object Tag
            {
                [return: Borland.Vcl.Variant]
                get
                {
                    return GetTag();
                }
                [param: Borland.Vcl.Variant]
                set { SetTag(value); }
            }

            protected internal void SetTag([Borland.Vcl.Variant] object Value)
            {
                TComponentHelper.SetTag(this, Value);
            }

            /// <summary>
            /// ChangeName is not virtual and has no interface counterpart, unlike SetName.
            /// </summary>
            protected internal void ChangeName([In] [Borland.Vcl.TComponentName] string NewName)
            {
                TComponentHelper.ChangeName(this, NewName);
            }

            /// <summary>
            /// Streaming hooks: DefineProperties, ReadState and WriteState forward to the helper
            /// and can be overridden by subclasses.
            /// </summary>
            protected internal virtual void DefineProperties(TFiler Filer)
            {
                TComponentHelper.DefineProperties(this, Filer);
            }

            void Borland.Vcl.TPersistentHelper.__Interface.DefineProperties(TFiler Filer)
            {
                this.DefineProperties(Filer);
            }

            /// <summary>
            /// Child enumeration and ownership queries forward to TComponentHelper.
            /// </summary>
            protected internal virtual void GetChildren(TGetChildProc Proc,
                System.ComponentModel.Component Root)
            {
                TComponentHelper.GetChildren(this, Proc, Root);
            }

            void Borland.Vcl.TComponentHelper.__Interface.GetChildren(TGetChildProc Proc,
                System.ComponentModel.Component Root)
            {
                this.GetChildren(Proc, Root);
            }

            protected internal virtual System.ComponentModel.Component GetChildOwner()
            {
                return TComponentHelper.GetChildOwner(this);
            }

            System.ComponentModel.Component TComponentHelper.__Interface.GetChildOwner()
            {
                return GetChildOwner();
            }

            protected internal virtual System.ComponentModel.Component GetChildParent()
            {
                return TComponentHelper.GetChildParent(this);
            }

            System.ComponentModel.Component TComponentHelper.__Interface.GetChildParent()
            {
                return GetChildParent();
            }

            /// <summary>
            /// GetOwner is reached both directly and through the TPersistentHelper interface.
            /// </summary>
            protected internal virtual System.MarshalByRefObject GetOwner()
            {
                return TComponentHelper.GetOwner(this);
            }

            System.MarshalByRefObject TPersistentHelper.__Interface.GetOwner()
            {
                return GetOwner();
            }

            protected internal TComponentSite GetSiteObject()
            {
                return TComponentHelper.GetSiteObject(this);
            }

            /// <summary>
            /// HandleDisposed forwards disposal notifications from other objects to the helper.
            /// </summary>
            protected internal void HandleDisposed(object Sender, EventArgs Args)
            {
                TComponentHelper.HandleDisposed(this, Sender, Args);
            }

            /// <summary>
            /// Loaded runs after streaming and forwards to the helper; this class adds no work of
            /// its own there.
            /// </summary>
            protected internal virtual void Loaded()
            {
                TComponentHelper.Loaded(this);
            }

            void Borland.Vcl.TComponentHelper.__Interface.Loaded()
            {
                this.Loaded();
            }

            /// <summary>
            /// Notification forwards insert and remove notices about other components to the
            /// helper.
            /// </summary>
            protected internal virtual void Notification(System.ComponentModel.Component AComponent,
                TOperation Operation)
            {
                TComponentHelper.Notification(this, AComponent, Operation);
            }

            void Borland.Vcl.TComponentHelper.__Interface.Notification(System.ComponentModel.Component AComponent,
                TOperation Operation)
            {
                this.Notification(AComponent, Operation);
            }

            /// <summary>
            /// PaletteCreated, Updating and Updated forward design-time notices to the helper.
            /// </summary>
            protected internal virtual void PaletteCreated()
            {
                TComponentHelper.PaletteCreated(this);
            }

            void Borland.Vcl.TComponentHelper.__Interface.PaletteCreated()
            {
                this.PaletteCreated();
            }

            /// <summary>
            /// ReadState is virtual so a subclass override still runs when the helper calls through
            /// its interface.
            /// </summary>
            protected internal virtual void ReadState(TReader Reader)
            {
                TComponentHelper.ReadState(this, Reader);
            }

            void Borland.Vcl.TComponentHelper.__Interface.ReadState(TReader Reader)
            {
                this.ReadState(Reader);
            }

            protected internal void SetAncestor(bool Value)
            {
                TComponentHelper.SetAncestor(this, Value);
            }

            /// <summary>
            /// SetDesigning passes SetChildren on to the helper; the attribute gives it a default
            /// of true.
            /// </summary>
            protected internal void SetDesigning(bool Value, [DefaultParameterValue(true)] bool SetChildren)
            {
                TComponentHelper.SetDesigning(this, Value, SetChildren);
            }

            protected internal void SetInline(bool Value)
            {
                TComponentHelper.SetInline(this, Value);
            }

            protected internal void SetDesignInstance(bool Value)
            {
                TComponentHelper.SetDesignInstance(this, Value);
            }

            protected internal virtual void SetChildOrder(System.ComponentModel.Component Child, int Order)
            {
                TComponentHelper.SetChildOrder(this, Child, Order);
            }

            void Borland.Vcl.TComponentHelper.__Interface.SetChildOrder(System.ComponentModel.Component Child,
                int Order)
            {
                this.SetChildOrder(Child, Order);
            }

            protected internal virtual void Updating()
            {
                TComponentHelper.Updating(this);
            }

            void Borland.Vcl.TComponentHelper.__Interface.Updating()
            {
                this.Updating();
            }

            protected internal virtual void Updated()
            {
                TComponentHelper.Updated(this);
            }

            void Borland.Vcl.TComponentHelper.__Interface.Updated()
            {
                this.Updated();
            }

            protected internal virtual void ValidateRename(System.ComponentModel.Component AComponent,
                [In] string CurName, [In] string NewName)
            {
                TComponentHelper.ValidateRename(this, AComponent, CurName, NewName);
            }

            void Borland.Vcl.TComponentHelper.__Interface.ValidateRename(System.ComponentModel.Component AComponent,
                string CurName, string NewName)
            {
                this.ValidateRename(AComponent, CurName, NewName);
            }

            protected internal virtual void ValidateContainer(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.ValidateContainer(this, AComponent);
            }

            void Borland.Vcl.TComponentHelper.__Interface.ValidateContainer(System.ComponentModel.Component AComponent)
            {
                this.ValidateContainer(AComponent);
            }

            protected internal virtual void ValidateInsert(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.ValidateInsert(this, AComponent);
            }

            void Borland.Vcl.TComponentHelper.__Interface.ValidateInsert(System.ComponentModel.Component AComponent)
            {
                this.ValidateInsert(AComponent);
            }

            protected internal virtual void WriteState(TWriter Writer)
            {
                TComponentHelper.WriteState(this, Writer);
            }

            void Borland.Vcl.TComponentHelper.__Interface.WriteState(TWriter Writer)
            {
                this.WriteState(Writer);
            }

            /// <summary>
            /// The public members below expose TComponent operations of the helper on this class.
            /// </summary>
            public void DestroyComponents()
            {
                TComponentHelper.DestroyComponents(this);
            }

            public void Destroying()
            {
                TComponentHelper.Destroying(this);
            }

            /// <summary>
            /// Action handling forwards to the helper; this class handles no actions itself.
            /// </summary>
            public virtual bool ExecuteAction(TBasicAction Action)
            {
                return TComponentHelper.ExecuteAction(this, Action);
            }

            /// <summary>
            /// FindComponent looks up owned components by name through the helper.
            /// </summary>
            public System.ComponentModel.Component FindComponent([In] string AName)
            {
                return TComponentHelper.FindComponent(this, AName);
            }

            public void FreeNotification(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.FreeNotification(this, AComponent);
            }

            public void RemoveFreeNotification(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.RemoveFreeNotification(this, AComponent);
            }

            public TComponentEnumerator GetEnumerator()
            {
                return TComponentHelper.GetEnumerator(this);
            }

            public virtual System.ComponentModel.Component GetParentComponent()
            {
                return TComponentHelper.GetParentComponent(this);
            }

            public virtual string GetNamePath()
            {
                return TComponentHelper.GetNamePath(this);
            }

            public virtual bool HasParent()
            {
                return TComponentHelper.HasParent(this);
            }

            public void InsertComponent(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.InsertComponent(this, AComponent);
            }

            public void RemoveComponent(System.ComponentModel.Component AComponent)
            {
                TComponentHelper.RemoveComponent(this, AComponent);
            }

            public virtual void SetParentComponent(System.ComponentModel.Component Value)
            {
                TComponentHelper.SetParentComponent(this, Value);
            }

            public void SetSubComponent(bool IsSubComponent)
            {
                TComponentHelper.SetSubComponent(this, IsSubComponent);
            }

            public virtual bool UpdateAction(TBasicAction Action)
            {
                return TComponentHelper.UpdateAction(this, Action);
            }

            /// <summary>
            /// Interface reference checks forward to the helper.
            /// </summary>
            public bool IsImplementorOf([In] [Borland.Delphi.IInterface] object I)
            {
                return TComponentHelper.IsImplementorOf(this, I);
            }

            public bool ReferenceInterface([In] [Borland.Delphi.IInterface] object I, TOperation Operation)
            {
                return TComponentHelper.ReferenceInterface(this, I, Operation);
            }

            /// <summary>
            /// Static helpers that act on any component instance, not only this one.
            /// </summary>
            public static void ChangeComponentName(System.ComponentModel.Component Instance,
                [In] string NewName)
            {
                TComponentHelper.ChangeComponentName(Instance, NewName);
            }

            public static void SetComponentParent(System.ComponentModel.Component Instance,
                System.ComponentModel.Component Parent)
            {
                TComponentHelper.SetComponentParent(Instance, Parent);
            }

            /// <summary>
            /// Assign and AssignTo forward to TPersistentHelper; the GPS state is not copied by any
            /// code here.
            /// </summary>
            protected internal virtual void AssignTo(MarshalByRefObject Dest)
            {
                TPersistentHelper.AssignTo(this, Dest);
            }

            void Borland.Vcl.TPersistentHelper.__Interface.AssignTo(MarshalByRefObject Dest)
            {
                this.AssignTo(Dest);
            }

            /// <summary>
            /// Assign takes any MarshalByRefObject and leaves the check to the helper.
            /// </summary>
            public virtual void Assign(MarshalByRefObject Source)
            {
                TPersistentHelper.Assign(this, Source);
            }

            public virtual IDesignerNotify GetRootDesigner()
            {
                return TPersistentHelper.GetRootDesigner(this);
            }

            /// <summary>
            /// Free forwards to TObjectHelper.Free; the owned records are released in Dispose.
            /// </summary>
            public void Free()
            {
                TObjectHelper.Free(this);
            }

            /// <summary>
            /// ClassType returns the metaclass through TObjectHelper.
            /// </summary>
            [return: Borland.Delphi.TAliasTypeAttribute(typeof(MetaClass))]
            public MetaClass ClassType()
            {
                return TObjectHelper.ClassType(this);
            }

            /// <summary>
            /// Class-level methods take the metaclass as Self, in place of a Delphi class
            /// reference, and forward to TObjectHelper.
            /// </summary>
            [Borland.Delphi.TMethodAttribute(4u)]
            public static string ClassName(MetaTQuaviTec Self)
            {
                return TObjectHelper.ClassName(Self);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            public static bool ClassNameIs(MetaTQuaviTec Self, [In] string Name)
            {
                return TObjectHelper.ClassNameIs(Self, Name);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            [return: Borland.Delphi.TAliasTypeAttribute(typeof(MetaClass))]
            public static MetaClass ClassParent(MetaTQuaviTec Self)
            {
                return TObjectHelper.ClassParent(Self);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            public static Type ClassInfo(MetaTQuaviTec Self)
            {
                return TObjectHelper.ClassInfo(Self);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            public static bool InheritsFrom(MetaTQuaviTec Self, MetaClass AClass)
            {
                return TObjectHelper.InheritsFrom(Self, AClass);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            public static System.Reflection.MemberInfo MethodAddress(MetaTQuaviTec Self, [In] string AName)
            {
                return TObjectHelper.MethodAddress(Self, AName);
            }

            [Borland.Delphi.TMethodAttribute(4u)]
            public static string MethodName(MetaTQuaviTec Self, System.Reflection.MemberInfo ACode)
            {
                return TObjectHelper.MethodName(Self, ACode);
            }

            /// <summary>
            /// FieldAddress and Dispatch forward to TObjectHelper with this instance.
            /// </summary>
            public object FieldAddress([In] string AName)
            {
                return TObjectHelper.FieldAddress(this, AName);
            }

            public void Dispatch(ref object Message)
            {
                TObjectHelper.Dispatch(this, ref Message);
            }

            /// <summary>
            /// Metaclass for TQuaviTec, marked not CLS-compliant and not COM-visible.
            /// </summary>
            [CLSCompliantAttribute(false)]
            [ComVisibleAttribute(false)]
            public class MetaTQuaviTec : MetaClass
            {
                public MetaTQuaviTec() : base()
                {
                    // Records the type handle so the base metaclass knows which type it describes.
                    FInstanceTypeHandle = typeof(TQuaviTec).TypeHandle;
                }

                /// <summary>
                /// Builds an instance through the public constructor, so components created by
                /// class reference also run the defaults and DoRegistrationCheck.
                /// </summary>
                public virtual object Create(System.ComponentModel.Component AOwner)
                {
                    return new TQuaviTec(AOwner);
                }

                /// <summary>
                /// Forwards registry registration or removal to TComponentHelper with the given
                /// class and program IDs.
                /// </summary>
                protected internal virtual void UpdateRegistry(bool Register, [In] string ClassID, [In] string ProgID)
                {
                    TComponentHelper.UpdateRegistry(this, Register, ClassID, ProgID);
                }
            }
        }
}
