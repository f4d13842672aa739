/*
 * Exception type that carries only a message, handed unchanged to the base Exception.
 */
using System;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

public class XLReportApiCredentialsException : Exception
{
    public XLReportApiCredentialsException(string message) : base(message)
    {
    }
}
