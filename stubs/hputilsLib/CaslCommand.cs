// Stand-in for HP's CASL COM server (hputilsLib) and the BIOS behind it, which can't be had:
// only the calls that the program makes. One store, shared by every instance in the process and
// changed only by Set, stands for what the BIOS holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace hputilsLib
{
    [ComImport, Guid("2f251b2e-4be4-43b3-a4a6-6c2253bbe4f2"), CoClass(typeof(CaslCommandClass))]
    public interface CaslCommand
    {
        void Get(string name, out object value);
        void Set(string name, object value);
    }

    public class CaslCommandClass : CaslCommand
    {
        private const string PeakShift = "PowerControl.PeakShift";
        private const string Charging = "PowerControl.Charging";
        private const string Threshold = "PowerControl.BatterySwitchThreshold";
        private static readonly XNamespace Casl = "schemas-hp-com.casl";
        private static readonly string[] Days = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

        private static readonly Dictionary<string, object> Store = new Dictionary<string, object>
        {
            { PeakShift, Output(Days.Select(day => new XElement(day, new XElement("Timespan")))) },
            { Charging, Output(Days.Select(day => new XElement(day, new XElement("Timespan")))) },
            { Threshold, 10u },
            { "F10Setting.PowerControl.Enabled", true },
        };

        public void Get(string name, out object value)
        {
            if (!Store.TryGetValue(name, out value))
            {
                throw Failed(name);
            }
        }

        public void Set(string name, object value)
        {
            switch (name)
            {
                case PeakShift:
                case Charging:
                    // Input/Data/<Day>/Timespan in the CASL namespace, stored as Output/Data/<Day>/Timespan with none
                    XElement data = XDocument.Parse((string)value).Root.Element(Casl + "Input").Element(Casl + "Data");
                    Store[name] = Output(data.Elements().Select(day => new XElement(day.Name.LocalName,
                        new XElement("Timespan", day.Element(Casl + "Timespan").Elements().Select(time => new XElement(time.Name.LocalName, time.Value))))));
                    break;
                case Threshold:
                    Store[name] = (uint)value;
                    break;
                default:
                    throw Failed(name);
            }
        }

        private static string Output(IEnumerable<XElement> days)
        {
            return new XElement("Result", new XElement("Output", new XElement("Data", days))).ToString();
        }

        private static COMException Failed(string name)
        {
            return new COMException("CASL does not know " + name, unchecked((int)0x80070057));
        }
    }
}
