/*
 * An asynchronous command that reads the culture code stored in program data. It exposes the code
 * both as a string and as a CultureInfo. Execute runs the command with an empty setup delegate,
 * and PerformExecuteAsync overwrites the registered default of "en-US" with the stored value.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Csla;
using TELTATRA.BusinessCore.BusinessObjects;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;


namespace TELTATRA.Navigation.Business.Commands
{

  [Serializable]
  public class CultureCommand : Win911CommandAsync<CultureCommand>
  {
    public static PropertyInfo<string> CultureInfoProperty { get; } = RegisterProperty<string>(c => c.CultureCode, "CultureCode", "en-US");
    public string CultureCode
    {
      get { return ReadProperty(CultureInfoProperty); }
      private set { LoadProperty(CultureInfoProperty, value); }
    }

    public CultureInfo CultureInfo
    {
      get
      {
        // A new CultureInfo is built on every read, so a code the runtime does not recognize makes
        // this getter throw CultureNotFoundException.
        return new CultureInfo(CultureCode);
      }
    }

    public static async Task<GenericResult<CultureCommand>> Execute()
    {
      return await ExecuteAsync(_ => { });
    }

    protected override async Task PerformExecuteAsync()
    {
      CultureCode = await CultureManagerProgramData.GetCultureFromProgramDataAsync();
    }
  }
}
