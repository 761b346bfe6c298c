using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace LMAX.Common
{
    public static class Utils
    {
        /// <summary>
        /// Remoted objects that live as long as their process: no lease ever expires.
        /// </summary>
        public class MarshalByRefObjectInfiniteLifeTime : MarshalByRefObject
        {
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

        public static string AsString<T>(T _value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, _value);
                return writer.ToString();
            }
        }

        /// <summary>Throws InvalidOperationException when the text is not a serialized T.</summary>
        public static T FromString<T>(string _text)
        {
            using (var reader = new StringReader(_text))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        /// <summary>Disposes the timer, waiting up to _wait_ms for a callback that is running.</summary>
        public static void Dispose(Timer _timer, int _wait_ms)
        {
            using (var done = new ManualResetEvent(false))
            {
                if (_timer.Dispose(done))
                    done.WaitOne(_wait_ms);
            }
        }

        /// <summary>The order ID and its instrument in one string, as "ID@instrument".</summary>
        public static string OrderID2String(string _order_id, long _instrument_id)
        {
            return _order_id + "@" + _instrument_id;
        }

        public static void String2OrderID(string _text, out string _order_id, out long _instrument_id)
        {
            int at = _text.LastIndexOf('@');
            if (at < 0)
                throw new LMAXException(string.Format("{0} is not an order ID", _text));
            _order_id = _text.Substring(0, at);
            _instrument_id = long.Parse(_text.Substring(at + 1));
        }

        /// <summary>Writes a configuration to a new temporary file.</summary>
        public static FileInfo CreateClientCfgFile(string _content)
        {
            var file = new FileInfo(Path.GetTempFileName());
            File.WriteAllText(file.FullName, _content);
            return file;
        }
    }

    /// <summary>Whether this process is the server side.</summary>
    public static class ServerSide
    {
        public static volatile bool Value;
    }

    [Serializable]
    public class LMAXException : Exception
    {
        public LMAXException(string message) : base(message) { }
        protected LMAXException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
