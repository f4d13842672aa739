/*
 * Exception type whose message may be null, handed unchanged to the base Exception.
 */
using System;

namespace TELTATRA.ControlCenter.WPF.Helpers.XlReporterHelpers;

public class XLReportApiParameterException : Exception
{
    public XLReportApiParameterException(string? message) : base(message)
    {
    }
}
