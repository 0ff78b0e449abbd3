// Stand-in for GpsToolsNET, a third-party GPS library that no package registry serves: only the
// members the program uses, written from its callers. NmeaParser reads NMEA sentences from the serial
// port that ComPort names; on this machine the setting GPS_COM<n> (an environment variable) gives the
// device path of COM<n>, e.g. a pseudo-terminal that a receiver stand-in feeds.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace GpsToolsNET
{
    public delegate void Generic(NmeaSentence sentence);
    public delegate void OnComStatus(ComStatus status);
    public delegate void OnGpsFix(GpsFix fix);
    public delegate void OnSatellites(Satellites satellites);

    /// <summary>The library's licence key: kept as given, not checked.</summary>
    public class License
    {
        public string LicenseKey { get; set; }
    }

    public enum Grid { WGS84, TWD97 }

    public class NmeaSentence
    {
    }

    public class ComStatus
    {
        public bool ValidNmea { get; internal set; }
        public int BaudRate { get; internal set; }
        public short ComPort { get; internal set; }
    }

    public class Position
    {
        public double LatitudeRads { get; internal set; }
        public double LongitudeRads { get; internal set; }
        public Grid Grid { get; set; }
    }

    public class GpsFix
    {
        public DateTime UTC { get; internal set; }
        public Position Position { get; internal set; }
    }

    public class Satellite
    {
    }

    public class Satellites
    {
        private readonly Satellite[] _Items;
        internal Satellites(Satellite[] items) { _Items = items; }
        public short Count { get { return (short)_Items.Length; } }
        /// <summary>Satellites are numbered from 1.</summary>
        public Satellite Item(short index) { return _Items[index - 1]; }
    }

    public class NmeaParser : IDisposable
    {
        private Stream _Port;
        private Thread _Reader;
        private bool _Valid;
        private int _InView;

        /// <summary>The control on whose thread the events are raised.</summary>
        public Control Parent { get; set; }
        /// <summary>COM port number; 0 finds the first port that has a device.</summary>
        public short ComPort { get; set; }
        /// <summary>Baud rate; 0 means automatic.</summary>
        public int BaudRate { get; set; }

        public event Generic Generic;
        public event OnComStatus OnComStatus;
        public event OnGpsFix OnGpsFix;
        public event OnSatellites OnSatellites;

        public bool PortEnabled
        {
            get { return _Port != null; }
            set
            {
                if (value == PortEnabled) return;
                if (value) Open();
                else Close();
            }
        }

        private static string DevicePath(int port)
        {
            return Environment.GetEnvironmentVariable("GPS_COM" + port);
        }

        private void Open()
        {
            short port = ComPort;
            if (port == 0)
                for (short i = 1; i < 10 && port == 0; i++)
                    if (File.Exists(DevicePath(i) ?? "")) port = i;
            string path = port > 0 ? DevicePath(port) : null;
            if (path == null || !File.Exists(path))
                throw new IOException("COM" + (port > 0 ? port.ToString() : "?") + ": no GPS device");
            _Port = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            _Valid = false;
            Stream stream = _Port;
            _Reader = new Thread(() => Read(stream, port));
            _Reader.IsBackground = true;
            _Reader.Start();
        }

        private void Close()
        {
            Stream port = _Port;
            _Port = null;
            try { port.Close(); } catch (IOException) { }
        }

        public void Dispose()
        {
            if (_Port != null) Close();
        }

        private void Read(Stream stream, short port)
        {
            try
            {
                StreamReader reader = new StreamReader(stream);
                string line;
                while ((line = reader.ReadLine()) != null && _Port == stream)
                    Parse(line.Trim(), port);
            }
            catch (Exception) { }
        }

        private void Raise(Action action)
        {
            // Once the port is closed (Stop) nothing is reported, also what was queued before.
            Action raise = () => { if (_Port != null) action(); };
            Control parent = Parent;
            if (parent != null && parent.IsHandleCreated) parent.BeginInvoke(raise);
            else raise();
        }

        /// <summary>A sentence "$...*hh" whose checksum fits; null otherwise.</summary>
        private static string[] Check(string line)
        {
            int star = line.LastIndexOf('*');
            if (!line.StartsWith("$") || star < 0 || star + 3 > line.Length) return null;
            int sum = 0;
            for (int i = 1; i < star; i++) sum ^= line[i];
            int given;
            if (!int.TryParse(line.Substring(star + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out given) || given != sum) return null;
            return line.Substring(1, star - 1).Split(',');
        }

        private void Parse(string line, short port)
        {
            string[] f = Check(line);
            if (f == null) return;
            NmeaSentence sentence = new NmeaSentence();
            if (!_Valid)
            {
                _Valid = true;
                ComStatus status = new ComStatus { ValidNmea = true, ComPort = port, BaudRate = BaudRate == 0 ? 4800 : BaudRate };
                Raise(() => { if (OnComStatus != null) OnComStatus(status); });
            }
            Raise(() => { if (Generic != null) Generic(sentence); });

            string type = f[0].Length >= 5 ? f[0].Substring(2) : "";
            GpsFix fix = null;
            if (type == "RMC" && f.Length > 9 && f[2] == "A")
                fix = Fix(f[1], f[9], f[3], f[4], f[5], f[6]);
            else if (type == "GGA" && f.Length > 6 && f[6] != "" && f[6] != "0")
                fix = Fix(f[1], DateTime.UtcNow.ToString("ddMMyy"), f[2], f[3], f[4], f[5]);
            else if (type == "GSV" && f.Length > 3)
                Satellites(f);
            if (fix != null) Raise(() => { if (OnGpsFix != null) OnGpsFix(fix); });
        }

        private static double Degrees(string value, string hemisphere)
        {
            double v = double.Parse(value, CultureInfo.InvariantCulture);
            double d = Math.Floor(v / 100) + (v % 100) / 60;
            return (hemisphere == "S" || hemisphere == "W") ? -d : d;
        }

        private static GpsFix Fix(string time, string date, string lat, string ns, string lon, string ew)
        {
            DateTime utc = DateTime.ParseExact(date + time.Split('.')[0], "ddMMyyHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            Position position = new Position
            {
                LatitudeRads = Degrees(lat, ns) * Math.PI / 180,
                LongitudeRads = Degrees(lon, ew) * Math.PI / 180
            };
            return new GpsFix { UTC = utc, Position = position };
        }

        /// <summary>Satellites in view, raised once the last sentence of a group has come.</summary>
        private void Satellites(string[] f)
        {
            int total, number, inView;
            if (!int.TryParse(f[1], out total) || !int.TryParse(f[2], out number) || !int.TryParse(f[3], out inView)) return;
            if (number == 1) _InView = 0;
            _InView += Math.Max(0, Math.Min(4, (f.Length - 4) / 4));
            if (number != total) return;
            Satellite[] items = new Satellite[Math.Min(inView, _InView)];
            for (int i = 0; i < items.Length; i++) items[i] = new Satellite();
            Satellites satellites = new Satellites(items);
            Raise(() => { if (OnSatellites != null) OnSatellites(satellites); });
        }
    }
}
