/*
 * Disposable license check that receives an IHealthManager and completes as a ValueTask.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Csla;

namespace TELTATRA.BusinessCore.Interfaces
{
    [ExcludeFromCodeCoverage]
    public interface ILicense : IDisposable
    {
        ValueTask CheckLicense(IHealthManager healthManager);
    }
}
