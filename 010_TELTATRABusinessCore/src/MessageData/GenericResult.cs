/*
 * Reports whether an operation succeeded, with error text on failure and, in the generic form, a
 * result value. Failure constructors put the text into Error and leave Succeeded false;
 * ValidResult turns a failed result into an exception for callers that want either the value or a
 * throw.
 */
using System;
using System.Runtime.Serialization;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract]
    public class GenericResult
    {
        [DataMember(Order = 1)]
        public virtual bool Succeeded { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public virtual string Error { get; set; }

        public GenericResult()
        {
        }

        public GenericResult(bool succeeded)
        {
            Succeeded = succeeded;
        }

        /// <summary>
        /// Error gets the exception's full ToString text, stack trace included; a null exception
        /// still yields a failure, with null Error.
        /// </summary>
        public GenericResult(Exception exception) : this(exception?.ToString())
        {
        }

        public GenericResult(string error)
        {
            Succeeded = false;
            Error = error;
        }

        public GenericResult(GenericResult result)
        {
            Succeeded = result.Succeeded;
            Error = result.Error;
        }
    }

    [DataContract]
    public class GenericResult<T> : GenericResult
    {
        [DataMember(Order = 1)]
        public override bool Succeeded
        {
            get => base.Succeeded;
            set => base.Succeeded = value;
        }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public override string Error
        {
            get => base.Error;
            set => base.Error = value;
        }

        [DataMember(Order = 3)]
        public T Result { get; set; }

        /// <summary>
        /// Throws a plain Exception carrying Error when Succeeded is false, so callers get either
        /// the value or the failure text.
        /// </summary>
        [IgnoreDataMember]
        public T ValidResult
        {
            get
            {
                if (!Succeeded)
                {
                    throw new Exception(Error);
                }

                return Result;
            }
        }

        public GenericResult()
        {
        }

        public GenericResult(GenericResult result) : base(result)
        {
        }

        public GenericResult(Exception exception) : base(exception)
        {
        }

        /// <summary>
        /// The base call sets Succeeded to false, then the flag is overwritten, so (true, "note")
        /// gives a success that still carries text.
        /// </summary>
        public GenericResult(bool succeeded, string error) : base(error)
        {
            Succeeded = succeeded;
        }

        public GenericResult(T result)
        {
            Succeeded = true;
            Result = result;
        }
    }
}
