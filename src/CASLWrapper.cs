/*
 * Reads and writes battery power schedules and a battery switch threshold through CaslCommand Get
 * and Set calls, blocking until each call returns. Getters fetch a value by command name. For peak
 * shift and charging that value is an XML string, and its per-day Timespan elements are parsed
 * into fourteen DaySettings fields, seven per schedule. Savers go the other way, building one XML
 * document from seven DaySettings and passing it to Set. Every public operation records its
 * outcome in the shared error object and also returns that code, so callers check the return value
 * or read error.LastErrorMsg afterwards.
 */
using System;
using System.Xml;
using hputilsLib;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using HP.Mobile.Shared;


namespace DalroVio
{
    /// <summary>
    /// CASLWrapper class is a simpler wrapper over CASL. It invokes the CASL command and block 
    /// while it waits for the response. It is simpler to use from UI logic.
    /// </summary>
    public class CASLWrapper
    {
        // Calls to CASL APIs
        public const string BatteryChargeEventName = "BatteryCharge.Changed";
        public const string PeakShiftEventName = "PeakShift.Changed";
        /// <summary>
        /// Names passed to CaslCommand Get and Set. The casts below show what each carries: peak
        /// shift and charging exchange XML strings, the threshold a uint, and the enabled setting a
        /// bool.
        /// </summary>
        public const string PeakShiftCommandName = "PowerControl.PeakShift";
        public const string ChargingCommandName = "PowerControl.Charging";
        public const string BatterySwitchThresholdCommandName = "PowerControl.BatterySwitchThreshold";
        public const string PowerControlSupportedCommandName = "Feature.PowerControl2.Supported";
        public const string PowerControlEnabledCommandName = "F10Setting.PowerControl.Enabled";

        /// <summary>
        /// Peak shift schedule per day, filled by ReadPeakShiftInfoFromXML from the Data children
        /// named after each day. A day missing from the XML keeps whatever value it held before the
        /// read.
        /// </summary>
        public DaySettings Sunday_PeakShift;
        public DaySettings Monday_PeakShift;
        public DaySettings Tuesday_PeakShift;
        public DaySettings Wednesday_PeakShift;
        public DaySettings Thursday_PeakShift;
        public DaySettings Friday_PeakShift;
        public DaySettings Saturday_PeakShift;
        /// <summary>
        /// Charging schedule per day, filled the same way by ReadChargingInfoFromXML. The Save
        /// methods take their own DaySettings arguments and neither read nor update these fields.
        /// </summary>
        public DaySettings Sunday_Charging;
        public DaySettings Monday_Charging;
        public DaySettings Tuesday_Charging;
        public DaySettings Wednesday_Charging;
        public DaySettings Thursday_Charging;
        public DaySettings Friday_Charging;
        public DaySettings Saturday_Charging;

        private uint _batterySwitchThreshold;
        /// <summary>
        /// Setting this only changes the cached value and sends nothing to CASL.
        /// SetBatterySwitchThresholdInfo writes the device and updates the cache on success, and
        /// GetBatterySwitchThresholdInfo refreshes it from the device.
        /// </summary>
        public uint BatterySwitchThreshold
        {
            get
            {
                return _batterySwitchThreshold;
            }
            set
            {
                _batterySwitchThreshold = value;
            }
        }
        /// <summary>
        /// Loaded lazily: the first get queries CASL and later gets return the cached value. The
        /// query stores false before trying, so HasValue is true after the first get whether or not
        /// the query worked. A failed first query therefore caches false and is not retried, and
        /// this getter never returns null.
        /// </summary>
        public bool? IsPowerControlEnabled
        {
            get
            {
                if (!_isPowerControlEnabled.HasValue)
                {
                    GetPowerControlEnabledFeature();
                }
                return _isPowerControlEnabled;

            }
        }


        /// <summary>
        /// Fetches the enabled setting by name and unboxes it as bool. Any failure, including a
        /// null or non-bool result that fails the cast, leaves false in place and records an error
        /// code.
        /// </summary>
        private void GetPowerControlEnabledFeature()
        {
            Global.log.TraceIn();

            // Written before the call so the property has a value even when Get throws.
            _isPowerControlEnabled = false;
            try
            {
                object newValue = null;
                var CASL = new CaslCommand();
                CASL.Get(PowerControlEnabledCommandName, out newValue);
                _isPowerControlEnabled = (bool)newValue;
                Global.log.Information("F10Setting.PowerControl.Enabled returns _isPowerControlSupported = " + _isPowerControlEnabled.ToString());

            }
            catch (COMException ex)
            {
                // COM failures store their HRESULT, and the Error setter then builds the message
                // from that code.
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                // LastErrorMsg is assigned after LastErrorCode because the code setter rewrites
                // the message. In the reverse order the exception text would be replaced.
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            Global.log.TraceOut("_isPowerControlEnabled = {0}", _isPowerControlEnabled.ToString());

        }

        /// <summary>
        /// Shared by every operation in this class and overwritten by each one, so it describes
        /// only the most recent call.
        /// </summary>
        public Error error = new Error();
        /// <summary>
        /// null means the setting has not been queried yet.
        /// </summary>
        private bool? _isPowerControlEnabled = null;

        /// <summary>
        /// Method that calls CASL Wrapper
        /// </summary>
        public int GetPeakShiftInfo()
        {
            Global.log.TraceIn();

            // Reset so a successful run reports success even if an earlier call failed.
            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            XmlDocument xmlReturnValue = null;

            try
            {
                //Cass CASL API
                object newValue = null;
                var CASL = new CaslCommand();
                // Get returns the schedule as an XML string. The cast throws for a non-string, and
                // LoadXml throws on null or malformed text; both reach the generic catch and give
                // ERROR_EXCEPTION_FROM_CASL.
                CASL.Get(PeakShiftCommandName, out newValue);
                xmlReturnValue = new XmlDocument();

                //Get CASL API return xml file
                xmlReturnValue.LoadXml((string)newValue);

                // A parse failure does not throw here: ReadPeakShiftInfoFromXML catches it and
                // returns ERROR_READ_XML_EXCEPTION, which becomes this method's result.
                error.LastErrorCode = ReadPeakShiftInfoFromXML(xmlReturnValue);
            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }
        /// <summary>
        /// Method that calls CASL Wrapper
        /// </summary>
        public int GetChargingInfo()
        {
            Global.log.TraceIn();

            // Same flow as GetPeakShiftInfo, but it uses the charging command and fills the
            // _Charging fields.
            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;
            XmlDocument xmlData = null;
            object newValue = null;
            CaslCommand CASL;

            try
            {
                CASL = new CaslCommandClass();
                CASL.Get(ChargingCommandName, out newValue);
                xmlData = new XmlDocument();
                // LoadXml rejects null or malformed text, so an unusable response becomes
                // ERROR_EXCEPTION_FROM_CASL rather than the reader's ERROR_READ_XML_EXCEPTION.
                xmlData.LoadXml((string)newValue);

                // Returns ReadChargingInfoFromXML's code, so a missing Data element surfaces as
                // ERROR_READ_XML_EXCEPTION.
                error.LastErrorCode = ReadChargingInfoFromXML(xmlData);
            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Read peak shift information from CASL API's return value
        /// Member day setting are applied from CASL API Return SchedulePeakShiftInfo
        /// </summary>
        /// <param name="xDocPeakShiftData">CASL API's return</param>
        public int ReadPeakShiftInfoFromXML(XmlDocument xDocPeakShiftData)
        {
            Global.log.TraceIn();

            // Expects Output/Data to hold one child per day. For example, a Sunday element whose
            // Timespan has Start 16:00:00 and Stop 21:11:11 yields Sunday_PeakShift = new
            // DaySettings("16:00:00", "21:11:11").
            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            string xpathString;
            string date;

            // The leading // searches the whole document, so Output/Data may sit at any depth. If
            // nothing matches, SelectSingleNode returns null and reading ChildNodes throws, which
            // the catch turns into ERROR_READ_XML_EXCEPTION with no field changed.
            xpathString = string.Format("//Output/Data");
            try
            {
                XmlNodeList timeSpanNodeList = xDocPeakShiftData.DocumentElement.SelectSingleNode(xpathString).ChildNodes;
                if (timeSpanNodeList != null)
                {
                    // Children are taken in document order. If a day appears twice, the later one
                    // wins because each case simply overwrites its field.
                    foreach (XmlNode xNodeSingleTimeSpan in timeSpanNodeList)
                    {
                        // Reset for each child so one day's times never carry into the next day.
                        string startTime = null;
                        string stopTime = null;

                        // Navigate into SingleTimeSpan node
                        XmlNode xNodeSingleTimeSpanSingleNode = xNodeSingleTimeSpan.SelectSingleNode("Timespan");
                        // A day with no Timespan child, or an empty <Timespan/>, passes null for
                        // both times to DaySettings. A Timespan with only a Start passes a null
                        // stop time.
                        if (xNodeSingleTimeSpanSingleNode != null)
                        {
                            XmlNode xNodeStartTime = xNodeSingleTimeSpanSingleNode.SelectSingleNode("Start");

                            // Check the Start and Stop time not to be null,
                            // It can be null for the case like <Sunday><Timespan /></Sunday> (no time period, but the day is activated)
                            if (xNodeStartTime != null)
                            {
                                startTime = xNodeStartTime.InnerText;
                            }
                            XmlNode xNodeStopTime = xNodeSingleTimeSpanSingleNode.SelectSingleNode("Stop");
                            if (xNodeStopTime != null)
                            {
                                stopTime = xNodeStopTime.InnerText;
                            }
                        }

                        // Navigate to tag that contains member day of week
                        date = xNodeSingleTimeSpan.Name;

                        Global.log.Verbose("Date: {0} - starttime: {1} - endtime: {2}", date, startTime, stopTime);

                        switch (date)
                        {
                            case "Sunday":
                                Sunday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Monday":
                                Monday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Tuesday":
                                Tuesday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Wednesday":
                                Wednesday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Thursday":
                                Thursday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Friday":
                                Friday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            case "Saturday":
                                Saturday_PeakShift = new DaySettings(startTime, stopTime);
                                break;

                            default:
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // An exception partway through the loop keeps the fields already assigned for
                // earlier days.
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_READ_XML_EXCEPTION;
                Global.log.Error("Exception: Error: {0} - {1} ", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("Return code = " + error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Read charging information from CASL API's return value
        /// Member day setting are applied from CASL API Return
        /// </summary>
        /// <param name="xmlDocChargeData">CASL API's return</param>
        public int ReadChargingInfoFromXML(XmlDocument xmlDocChargeData)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            string xpathString;

            // Same parsing as ReadPeakShiftInfoFromXML, except that it writes the _Charging
            // fields.
            xpathString = string.Format("//Output/Data");
            try
            {
                string date;

                XmlNodeList timeSpanNodeList = xmlDocChargeData.DocumentElement.SelectSingleNode(xpathString).ChildNodes;
                foreach (XmlNode xNodeSingleTimeSpan in timeSpanNodeList)
                {
                    string startTime = null;
                    string stopTime = null;

                    // Navigate into SingleTimeSpan node
                    XmlNode xNodeSingleTimeSpanSingleNode = xNodeSingleTimeSpan.SelectSingleNode("Timespan");
                    if (xNodeSingleTimeSpanSingleNode != null)
                    {
                        XmlNode xNodeStartTime = xNodeSingleTimeSpanSingleNode.SelectSingleNode("Start");

                        // Check the Start and Stop time not to be null,
                        // It can be null for the case like <Sunday><Timespan /></Sunday> (no time period, but the day is activated)
                        if (xNodeStartTime != null)
                        {
                            startTime = xNodeStartTime.InnerText;
                        }
                        XmlNode xNodeStopTime = xNodeSingleTimeSpanSingleNode.SelectSingleNode("Stop");
                        if (xNodeStopTime != null)
                        {
                            stopTime = xNodeStopTime.InnerText;
                        }
                    }

                    // Navigate to tag that contains member day of week
                    date = xNodeSingleTimeSpan.Name;

                    Global.log.Verbose("Date: {0} - starttime: {1} - endtime: {2}", date, startTime, stopTime);

                    switch (date)
                    {
                        case "Sunday":
                            Sunday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Monday":
                            Monday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Tuesday":
                            Tuesday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Wednesday":
                            Wednesday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Thursday":
                            Thursday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Friday":
                            Friday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        case "Saturday":
                            Saturday_Charging = new DaySettings(startTime, stopTime);
                            break;

                        default:
                            break;
                    }

                }
            }
            catch (Exception ex)
            {
                // As in the peak shift reader, fields assigned before the failure stay set.
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_READ_XML_EXCEPTION;
                Global.log.Error("Exception: Error: {0} - {1} ", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("Return code = " + error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        public int GetBatterySwitchThresholdInfo()
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;
            // Preset to 10, so the cached threshold is 10 whenever the read fails, for example
            // when Get throws or returns something that is not a boxed uint.
            _batterySwitchThreshold = 10;
            try
            {
                //Cass CASL API
                object newValue = null;
                var CASL = new CaslCommand();
                CASL.Get(BatterySwitchThresholdCommandName, out newValue);
                // Unboxing needs the exact type: a boxed int of 20 fails this cast even though the
                // number fits. That case leaves 10 in place and records ERROR_EXCEPTION_FROM_CASL.
                _batterySwitchThreshold = (uint)newValue;
            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Sends a prebuilt XML string under the peak shift command without checking it first. The
        /// result is success unless Set throws, in which case the caught exception decides the
        /// code.
        /// </summary>
        private int SetPeakShiftInfo(string xmlString)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            try
            {
                CaslCommand CASL = new CaslCommandClass();
                CASL.Set(PeakShiftCommandName, xmlString);
                Global.log.Verbose("SetPeakShiftInfo passed");
            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Charging counterpart of SetPeakShiftInfo, differing only in the command name passed to
        /// Set.
        /// </summary>
        private int SetChargingInfo(string xmlString)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            try
            {
                CaslCommand CASL = new CaslCommandClass();
                CASL.Set(ChargingCommandName, xmlString);
                Global.log.Verbose("SetPeakShiftInfo passed");

            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Writes the threshold and updates the cached value only after Set returns without
        /// throwing, so a failed write keeps the previous cache. GetBatterySwitchThresholdInfo
        /// re-reads the value held by the device.
        /// </summary>
        public int SetBatterySwitchThresholdInfo(uint value)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            try
            {
                CaslCommand CASL = new CaslCommandClass();
                CASL.Set(BatterySwitchThresholdCommandName, value);
                Global.log.Verbose("SetPeakShiftInfo passed");
                _batterySwitchThreshold = value;
            }
            catch (COMException ex)
            {
                error.LastErrorCode = ex.ErrorCode;
                Global.log.Error("COMException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }
            catch (SEHException sEx)
            {
                error.LastErrorCode = sEx.ErrorCode;
                Global.log.Error("SEHException occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), sEx.Message);
            }
            catch (Exception ex)
            {
                error.LastErrorCode = (int)Error.ErrorCode.ERROR_EXCEPTION_FROM_CASL;
                error.LastErrorMsg = ex.Message;
                Global.log.Error("Exception occurred: Error Code: {0}, Message: {1}", error.LastErrorCode.ToString("X"), ex.Message);
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Assembles the full Set input: a fixed header and footer chosen by commandType, then one
        /// element per day, always in Sunday-to-Saturday order.
        /// </summary>
        private string BuildXMLFileInput(string commandType, DaySettings sundayInput, DaySettings mondayInput, DaySettings tuesdayInput,
            DaySettings wednesdayInput, DaySettings thursdayInput, DaySettings fridayInput, DaySettings saturdayInput)
        {
            string xmlString;

            string xmlParamStart;
            string xmlParamEnd;

            // Upper-casing makes the match case-insensitive, so "PeakShift" and "peakshift" both
            // pick the peak shift root. Every other value, including "Charging", falls to the
            // charging root, and a null commandType throws here.
            string commandTypeToUpper = commandType.ToUpper();
            switch (commandTypeToUpper)
            {
                case "PEAKSHIFT":
                    xmlParamStart = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SetPeakShiftTimesInput xmlns=\"schemas-hp-com.casl\"><Input><Data>";
                    xmlParamEnd = "</Data></Input></SetPeakShiftTimesInput>";
                    break;
                default:
                    xmlParamStart = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SetChargingTimesInput xmlns=\"schemas-hp-com.casl\"><Input><Data>";
                    xmlParamEnd = "</Data></Input></SetChargingTimesInput>";
                    break;
            }
            string sundayStr = BuildOneDayInput(sundayInput, "Sunday");
            string mondayStr = BuildOneDayInput(mondayInput, "Monday");
            string tuesdayStr = BuildOneDayInput(tuesdayInput, "Tuesday");
            string wednesdayStr = BuildOneDayInput(wednesdayInput, "Wednesday");
            string thursdayStr = BuildOneDayInput(thursdayInput, "Thursday");
            string fridayStr = BuildOneDayInput(fridayInput, "Friday");
            string saturdayStr = BuildOneDayInput(saturdayInput, "Saturday");

            //<?xml version="1.0" encoding="UTF-8"?>		
            //<SetPeakShiftTimesInput xmlns="schemas-hp-com.casl">
            //    <Input>
            //        <Data>
            //            <Sunday>
            //                <Timespan>
            //                    <Start>16:00:00</Start>
            //                    <Stop>21:11:11</Stop>
            //                </Timespan>
            //            </Sunday>
            //            <Monday>
            //                <Timespan/>
            //            </Monday>
            //            <Tuesday>
            //                <Timespan/>
            //            </Tuesday>
            //            <Wednesday>
            //                <Timespan>
            //                    <Start>04:05:00</Start>
            //                    <Stop>09:10:00</Stop>
            //                </Timespan>
            //            </Wednesday>
            //            <Thursday>
            //                <Timespan/>
            //            </Thursday>
            //            <Friday>
            //                <Timespan/>
            //            </Friday>
            //            <Saturday>
            //                <Timespan/>
            //            </Saturday>	
            //        </Data>
            //    </Input>
            //</SetPeakShiftTimesInput>

            //Build parameter xml string
            xmlString = xmlParamStart + sundayStr +
                mondayStr +
                tuesdayStr +
                wednesdayStr +
                thursdayStr +
                fridayStr +
                saturdayStr +
                xmlParamEnd;

            return xmlString;
        }

        /// <summary>
        /// Only Enable decides the form. When it is true, the day gets a Timespan with StartTime
        /// and StopTime inserted as they are. When it is false, the day gets an empty Timespan, for
        /// example &lt;Monday&gt;&lt;Timespan/&gt;&lt;/Monday&gt;, and its times are ignored.
        /// </summary>
        private static string BuildOneDayInput(DaySettings daySettings, string dayOfWeek)
        {
            string daySetStr;
            if (daySettings.Enable)
            {
                daySetStr = string.Format("<{0}><Timespan><Start>{1}</Start><Stop>{2}</Stop></Timespan></{3}>",
                    dayOfWeek, daySettings.StartTime, daySettings.StopTime, dayOfWeek);
            }
            else
            {
                //For no peak shift enabled, give empty <Timespan/>
                daySetStr = string.Format("<{0}><Timespan/></{1}>", dayOfWeek, dayOfWeek);
            }
            return daySetStr;
        }

        /// <summary>
        /// Builds the peak shift XML from the seven arguments and sends it, without touching the
        /// _PeakShift fields. BuildXMLFileInput runs outside any try block, so an exception while
        /// building propagates to the caller instead of becoming an error code.
        /// </summary>
        public int SavePeakShiftSettings(DaySettings sundayInput, DaySettings mondayInput, DaySettings tuesdayInput,
            DaySettings wednesdayInput, DaySettings thursdayInput, DaySettings fridayInput, DaySettings saturdayInput)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            // Matches the PEAKSHIFT case in BuildXMLFileInput; any casing of this word would
            // match.
            string _cmdType = "PEAKSHIFT";
            string _xmlString = null;

            //build xml file
            _xmlString = BuildXMLFileInput(_cmdType, sundayInput, mondayInput, tuesdayInput, wednesdayInput,
                thursdayInput, fridayInput, saturdayInput);

            error.LastErrorCode = SetPeakShiftInfo(_xmlString);

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Same as SavePeakShiftSettings, but "Charging" reaches the charging root through
        /// BuildXMLFileInput's default branch, and SetChargingInfo sends the result.
        /// </summary>
        public int SaveChargingSettings(DaySettings sundayInput, DaySettings mondayInput, DaySettings tuesdayInput,
            DaySettings wednesdayInput, DaySettings thursdayInput, DaySettings fridayInput, DaySettings saturdayInput)
        {
            Global.log.TraceIn();

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            string _cmdType = "Charging";
            string _xmlString = null;

            _xmlString = BuildXMLFileInput(_cmdType, sundayInput, mondayInput, tuesdayInput, wednesdayInput,
                thursdayInput, fridayInput, saturdayInput);

            error.LastErrorCode = SetChargingInfo(_xmlString);

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }

        /// <summary>
        /// Sends seven default-constructed DaySettings for the chosen schedule. A null or empty
        /// cmdType sends nothing and returns ERROR_SUCCESS.
        /// </summary>
        public int ClearSettings(string cmdType)
        {
            Global.log.TraceIn("Clear settings for = " + cmdType);

            error.LastErrorCode = (int)Error.ErrorCode.ERROR_SUCCESS;

            if (!string.IsNullOrEmpty(cmdType))
            {

                DaySettings daySettings = new DaySettings();
                DaySettings mondayInput = new DaySettings();
                DaySettings tuesdayInput = new DaySettings();
                DaySettings wednesdayInput = new DaySettings();
                DaySettings thursdayInput = new DaySettings();
                DaySettings fridayInput = new DaySettings();
                DaySettings saturdayInput = new DaySettings();

                string _xmlString = null;

                //build xml file
                _xmlString = BuildXMLFileInput(cmdType, daySettings, mondayInput, tuesdayInput, wednesdayInput,
                    thursdayInput, fridayInput, saturdayInput);

                // The command is chosen by a case-insensitive test for "CHARGING", and any other
                // value goes to the peak shift command. BuildXMLFileInput chooses the root by
                // testing for "PEAKSHIFT", so callers pass one of those two words, in any case, to
                // get a matching root and command.
                if (cmdType.ToUpper() == "CHARGING")
                {
                    error.LastErrorCode = SetChargingInfo(_xmlString);
                }
                else
                {
                    error.LastErrorCode = SetPeakShiftInfo(_xmlString);
                }
            }

            Global.log.TraceOut("[LastErrorCode = {0}]", error.LastErrorCode.ToString("X"));

            return error.LastErrorCode;
        }
    }

    /// <summary>
    /// Holds the code and message of the most recent CASL operation. Assigning the code always
    /// regenerates the message, and the message can then be overwritten directly.
    /// </summary>
    public class Error
    {
        private int _lastErrorCode;
        /// <summary>
        /// Codes are stored as int, so HRESULTs from COM and SEH exceptions keep their negative
        /// values. ToString("X") prints the 32-bit pattern; for example, -2147483642 prints as
        /// 80000006.
        /// </summary>
        public int LastErrorCode
        {
            get { return _lastErrorCode; }
            set
            {
                _lastErrorCode = value;
                SetLastErrorMsg();
            }
        }

        /// <summary>
        /// Error Message that is formatted based on Error Code
        /// </summary>
        public string LastErrorMsg
        {
            get { return _lastErrorMsg; }
            set { _lastErrorMsg = value; }
        }

        /// <summary>
        /// Clears the message for ERROR_SUCCESS. Otherwise it fills the InterfaceErrorMessage
        /// resource format with the code in hexadecimal.
        /// </summary>
        private void SetLastErrorMsg()
        {
            LastErrorMsg = string.Empty;

            if (_lastErrorCode != (int)ErrorCode.ERROR_SUCCESS)
            {
                LastErrorMsg = string.Format(Properties.Resources.InterfaceErrorMessage, _lastErrorCode.ToString("X"));
            }
        }

        /// <summary>
        /// Starts empty, so the message is an empty string until something is assigned.
        /// </summary>
        private string _lastErrorMsg = string.Empty;



        public Error()
        {

        }

        //CASL level errors. These errors are returned by CASL not using CASL interop
        public enum ErrorCode : uint
        {
            //Success
            ERROR_SUCCESS = 0,
            //Exception happened in CASL code, check CASL's log for details
            ERROR_EXCEPTION_FROM_CASL = 1,
            /// <summary>
            /// Returned by the XML readers when Output/Data is missing or parsing throws.
            /// </summary>
            ERROR_READ_XML_EXCEPTION = 2,
            //BIOS level errors
            e_BIOS_INVALID_COMMAND_PARAM = 0x80000006,
            /// <summary>
            /// This value and the others from 0x80000000 up exceed int.MaxValue, so comparing them
            /// to LastErrorCode needs an unchecked cast to int. For example, 0x80000006 becomes
            /// -2147483642.
            /// </summary>
            e_BIOS_AUTH_FAILED = 0x8000000b,
            e_BIOS_PEAK_POWER_PERIOD_OVERLAP = 0x80000039,
            e_INVALID_PARAMETER = 0x80001006,
            //Unknown UI level error
            ERROR_UNKNOWN = 0x800010FF
        }

    }
}
