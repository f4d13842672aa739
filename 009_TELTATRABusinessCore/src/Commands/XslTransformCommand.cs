/*
 * Checks a user-supplied simple-format text for prohibited characters, then runs an XSLT transform
 * of an XML string through NotificationHelper. The result is reported as Output, Error and
 * IsValid. The setters are private, so only this class can fill the inputs: the static
 * ExecuteAsync does it inside the initializer it passes to the base ExecuteAsync.
 * PerformExecuteAsync then reads Xml, Xsl, IsSimpleFormat and SimpleFormatText and writes the
 * three result properties. The work is synchronous; it always returns an already completed task.
 */
using Csla;
using Csla.Serialization;
using System;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.StringResourceCore.Resources;

namespace TELTATRA.BusinessCore.Commands
{
    /// <summary>
    /// Every input and result is a registered property read through ReadProperty and set through
    /// LoadProperty, so the values are held as property state of the command.
    /// </summary>
    [Serializable()]
    public class XslTransformCommand : Win911CommandAsync<XslTransformCommand>
    {
        /// <summary>
        /// XML Property
        /// </summary>
        public static PropertyInfo<string> XmlProperty { get; } = RegisterProperty<string>(c => c.Xml);

        /// <summary>
        /// XML property
        /// </summary>
        public string Xml
        {
            get { return ReadProperty(XmlProperty); }
            private set { LoadProperty(XmlProperty, value); }
        }

        /// <summary>
        /// XSL Property
        /// </summary>
        public static PropertyInfo<string> XslProperty { get; } = RegisterProperty<string>(c => c.Xsl);

        /// <summary>
        /// XSL property
        /// </summary>
        public string Xsl
        {
            get { return ReadProperty(XslProperty); }
            private set { LoadProperty(XslProperty, value); }
        }

        /// <summary>
        /// Result Property
        /// </summary>
        public static PropertyInfo<string> OutputProperty { get; } = RegisterProperty<string>(c => c.Output);

        /// <summary>
        /// Result property
        /// </summary>
        public string Output
        {
            get { return ReadProperty(OutputProperty); }
            private set { LoadProperty(OutputProperty, value); }
        }

        /// <summary>
        /// IsValid Property
        /// </summary>
        public static PropertyInfo<bool> IsValidProperty { get; } = RegisterProperty<bool>(c => c.IsValid);

        /// <summary>
        /// IsValid property
        /// </summary>
        public bool IsValid
        {
            get { return ReadProperty(IsValidProperty); }
            private set { LoadProperty(IsValidProperty, value); }
        }

        /// <summary>
        /// IsSimpleFormat Property
        /// </summary>
        public static PropertyInfo<bool> IsSimpleFormatProperty { get; } = RegisterProperty<bool>(c => c.IsSimpleFormat);

        /// <summary>
        /// IsSimpleFormat property
        /// </summary>
        public bool IsSimpleFormat
        {
            get { return ReadProperty(IsSimpleFormatProperty); }
            private set { LoadProperty(IsSimpleFormatProperty, value); }
        }

        /// <summary>
        /// SimpleFormatText Property
        /// </summary>
        public static PropertyInfo<string> SimpleFormatTextProperty { get; } = RegisterProperty<string>(c => c.SimpleFormatText);

        /// <summary>
        /// SimpleFormatText property
        /// </summary>
        public string SimpleFormatText
        {
            get { return ReadProperty(SimpleFormatTextProperty); }
            private set { LoadProperty(SimpleFormatTextProperty, value); }
        }

        /// <summary>
        /// Error Property
        /// </summary>
        public static PropertyInfo<string> ErrorProperty { get; } = RegisterProperty<string>(c => c.Error);

        /// <summary>
        /// Error property
        /// </summary>
        public string Error
        {
            get { return ReadProperty(ErrorProperty); }
            private set { LoadProperty(ErrorProperty, value); }
        }

        /// <summary>
        /// Creates and executes the command.
        /// </summary>
        /// <param name="xml">XML</param>
        /// <param name="xsl">XSLT</param>
        /// <param name="isSimpleFormat">Whether the simple format is used</param>
        /// <param name="simpleFormatText">Simple format text</param>
        public static async Task<GenericResult<XslTransformCommand>> ExecuteAsync(string xml, string xsl, bool isSimpleFormat, string simpleFormatText)
        {
            // This lambda is the only place outside the property accessors that assigns the four
            // inputs. The GenericResult returned by the base call is passed back unchanged.
            var result = await Win911CommandAsync<XslTransformCommand>.ExecuteAsync(command =>
            {
                command.Xml = xml;
                command.Xsl = xsl;
                command.IsSimpleFormat = isSimpleFormat;
                command.SimpleFormatText = simpleFormatText;
            });

            return result;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override Task PerformExecuteAsync()
        {
            // The simple-format check runs only when the flag is set and the text is non-empty.
            // Because it runs first, a prohibited character returns early, so no transform is
            // attempted and any Xml and Xsl are ignored.
            if(IsSimpleFormat && !string.IsNullOrEmpty(SimpleFormatText))
            {
                var hasProhibitedChar = SimpleFormatHasProhibitedChar(SimpleFormatText);

                if (hasProhibitedChar)
                {
                    IsValid = false;
                    Output = string.Empty;
                    Error = StringResources.Message_InvalidSpecialChar;

                    return Task.CompletedTask;
                }

            }

            if (!string.IsNullOrEmpty(Xml) && !string.IsNullOrEmpty(Xsl))
            {
                string transformedResult;
                Exception ex;
                // Each call builds a new name from a fresh Guid. TryPerformTransform reports
                // failure through the exception out-parameter rather than by throwing here.
                NotificationHelper.TryPerformTransform(Xml, Xsl, $"BusinessRuleCheck-{Guid.NewGuid()}", out transformedResult, out ex);
                Output = transformedResult;
                // IsValid is true only when no exception came back. On success Error is null; on
                // failure Error holds the exception message and Output holds whatever
                // transformedResult was returned.
                Error = ex?.Message;
                IsValid = Error == null;
            }
            else
            {
                // If either Xml or Xsl is null or empty, the command is invalid. Output and Error
                // are not assigned on this path.
                IsValid = false;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        ///  下列字符"[[[xx]]]"括住的位置代表四个尖括号。但可能用户也输入左右各有三个[，变为4个。
        /// 但如果有4个[，这就是非法字符了
        /// </summary>
        private bool SimpleFormatHasProhibitedChar(string simpleFormat)
        {
            // Each placeholder, three '[' then any non-'[' characters then three ']', is replaced
            // by a space. Any &, <, > or bracket left over is prohibited. For example, "Hi
            // [[[Name]]]!" becomes "Hi  !" and passes, while "[[[[x]]]" leaves a stray "[" and
            // fails.
            var formatWithoutPlaceholders = System.Text.RegularExpressions.Regex.Replace(SimpleFormatText, @"\[{3}[^\[]*\]{3}", " ");
            var result = formatWithoutPlaceholders.Contains("&") 
                || formatWithoutPlaceholders.Contains("<") 
                || formatWithoutPlaceholders.Contains(">") 
                || formatWithoutPlaceholders.Contains("[")
                || formatWithoutPlaceholders.Contains("]");

            if (!result)
            {
                // A second pass is needed because the first one can hide an extra ']' inside a
                // replaced match. This pass runs on the parameter, while the first pass reads the
                // SimpleFormatText property.
                var matchResult = System.Text.RegularExpressions.Regex.Matches(simpleFormat, @"\[{3}[^\[]*\]{3}");

                foreach (System.Text.RegularExpressions.Match item in matchResult)
                {
                    // In "[[[x]]]]" the regex backtracks so that [^\[]* takes "x]" and the whole
                    // text is one match. That gives 4 closing brackets, more than 3, so the text
                    // is rejected.
                    var closingBracketCount = item.Value.Count(c => c == ']');

                    if (closingBracketCount > 3)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
