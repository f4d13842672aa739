using System;
using System.Runtime.Serialization;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.BusinessCore.MessageData
{
    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class GenericResult
    {
        [DataMember(Order = 1)]
        public bool Succeeded { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public string Error { get; set; }

        public GenericResult()
        {
            
        }
        
        public GenericResult(bool succeeded)
        {
            Succeeded = succeeded;
        }

        public GenericResult(Exception exception)
            : this(exception?.ToString())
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

    [DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
    public class GenericResult<T> : GenericResult
    {
        [DataMember]
        public T Result { get; set; }

        // This is primarily intended to be used when returning the object to calling code, and SubSystemHelper 
        // may only send back serialized value, so there's no point making this have an explicit [Serializable]
        // flag, or make the field have a [DataMember] flag.
        [IgnoreDataMember]
        public T ValidResult
        {
            get
            {
                if (!Succeeded)
                    throw new Exception(this.Error);

                return Result;
            }
        }

        public GenericResult()
        {}

        public GenericResult(GenericResult result) : base(result)
        {}

        public GenericResult(Exception exception) : base(exception)
        {}
        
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
