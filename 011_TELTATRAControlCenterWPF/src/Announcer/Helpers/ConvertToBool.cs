/*
 * Turns a loosely typed value into a bool; null, objects that are neither bool nor string, and
 * unrecognised text all give false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows;

namespace TELTATRA.ControlCenter.WPF.Announcer.Helpers
{
    public static class ConvertToBool
    {
        public static bool GetBool(object obj)
        {
            if (obj == null)
                return false;
            if (obj is bool)
                return (bool)obj;
            if (!(obj is string value))
                return false;
            if (value.Equals("1"))
                return true;
            if (value.Equals("0"))
                return false;
            // Apart from "1" and "0", only "true" or "false" in any letter case parses, so "yes"
            // gives false.
            return bool.TryParse(value, out var result) && result;
        }
    }
}
