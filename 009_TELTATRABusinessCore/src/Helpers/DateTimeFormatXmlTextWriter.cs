/*
 * An XmlTextWriter that rewrites raw text which parses as a date into a caller-chosen format
 * before writing it. UTC dates are converted to local time first; numeric text and any other text
 * pass through unchanged.
 */
namespace TELTATRA.BusinessCore.Helpers
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;

    public class DateTimeFormatXmlTextWriter : XmlTextWriter
    {
        private readonly string _dateTimeFormat;

        public DateTimeFormatXmlTextWriter(string dateTimeFormat, Stream w, Encoding encoding) : base(w, encoding)
        {
            _dateTimeFormat = dateTimeFormat;
        }

        public DateTimeFormatXmlTextWriter(string dateTimeFormat, TextWriter w) : base(w)
        {
            _dateTimeFormat = dateTimeFormat;
        }

        public DateTimeFormatXmlTextWriter(string dateTimeFormat, string filename, Encoding encoding) : base(filename, encoding)
        {
            _dateTimeFormat = dateTimeFormat;
        }

        public override void WriteRaw(string data)
        {
            // Numbers are excluded first so numeric text is never reformatted as a date even where
            // the date parser would accept it; date parsing uses the current culture.
            if (!double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out _) && DateTime.TryParse(data, out DateTime parsed))
            {
                if (parsed.Kind == DateTimeKind.Utc)
                {
                    data = parsed.ToLocalTime().ToString(_dateTimeFormat);
                }
                else
                {
                    data = parsed.ToString(_dateTimeFormat);
                }
            }

            base.WriteRaw(data);
        }
    }
}
