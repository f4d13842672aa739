/*
 * Reports whether a value is empty and whether it is valid.
 */
namespace TELTATRA.BusinessCore.Interfaces
{
    public interface IExtendedType
    {
        bool IsEmpty { get; }
        bool IsValid { get; }
    }
}
