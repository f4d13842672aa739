/*
 * Exception subclass that only passes its message to Exception and adds nothing else.
 */
using System;

namespace TELTATRA.BusinessCore.Exceptions
{
    public class Win911SecurityConfigurationException : Exception
	{
        public Win911SecurityConfigurationException(string message) : base(message)
        { }
	}
}
