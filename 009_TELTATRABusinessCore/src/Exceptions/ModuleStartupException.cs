/*
 * Exception subclass that only passes its message to Exception and adds nothing else.
 */
using System;

namespace TELTATRA.BusinessCore.Exceptions
{
    public class ModuleStartupException : Exception
    {
        public ModuleStartupException(string message) : base(message)
        { }
    }
}
