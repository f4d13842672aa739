/*
 * The base of the TELTATRA commands: ExecuteAsync creates the command, lets the caller set its
 * inputs, and runs it through the data portal, where PerformExecuteAsync does the work. Failures
 * come back as an unsuccessful GenericResult.
 */
using Csla;
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.BusinessObjects
{
    [Serializable]
    public abstract class Win911CommandAsync<T> : CommandBase<T> where T : Win911CommandAsync<T>
    {
        public static async Task<GenericResult<T>> ExecuteAsync(Action<T> setup)
        {
            return await Run.Safe(async () =>
            {
                var command = await DataPortal.CreateAsync<T>();
                setup(command);
                return await DataPortal.ExecuteAsync(command);
            });
        }

#pragma warning disable IDE0051 // Called by the data portal
        [RunLocal]
        [Create]
        protected void Create()
        {
        }

        [Execute]
        protected async Task DataPortalExecute() => await PerformExecuteAsync();
#pragma warning restore IDE0051

        protected abstract Task PerformExecuteAsync();
    }
}
