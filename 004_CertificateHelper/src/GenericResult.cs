using System.Runtime.Serialization;

namespace CertificateHelper;

[DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
public class GenericResult
{
    public GenericResult() { }

    public GenericResult(bool succeeded)
    {
        Succeeded = succeeded;
    }

    public GenericResult(Exception? exception)
        : this(exception?.ToString( ))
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

    /// <summary>
    ///     True if succeeded at the expected result
    /// </summary>
    [DataMember(Order = 1)]
    public bool Succeeded { get; set; }

    /// <summary>
    ///     Any error message or exception that would normally accompany success or error case
    /// </summary>
    [DataMember(Order = 2, EmitDefaultValue = false)]
    public string? Error { get; set; }
}

[DataContract(Namespace = "TELTATRA.BusinessCore.MessageData")]
public class GenericResult<T> : GenericResult
{
    public GenericResult() { }

    public GenericResult(GenericResult result) : base(result) { }

    public GenericResult(Exception exception) : base(exception) { }

    public GenericResult(bool succeeded, string error) : base(error)
    {
        Succeeded = succeeded;
    }

    public GenericResult(T? result)
    {
        Succeeded = true;
        Result = result;
    }

    /// <summary>
    ///     True if succeeded at the expected result
    /// </summary>
    [DataMember(Order = 1)]
    public new bool Succeeded
    {
        get => base.Succeeded;
        set => base.Succeeded = value;
    }

    /// <summary>
    ///     Any error message or exception that would normally accompany success or error case
    /// </summary>
    [DataMember(Order = 2, EmitDefaultValue = false)]
    public new string? Error
    {
        get => base.Error;
        set => base.Error = value;
    }

    [DataMember(Order = 3)]
    public T? Result { get; set; }

    /// <summary>
    ///     Extracts the Result value only if Succeeded is true, otherwise an exception is thrown with the expected
    ///     error message
    /// </summary>
    [IgnoreDataMember]
    public T? ValidResult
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
}
