/*
 * Works out which navigation endpoint the WPF client connects to when it starts.
 * SetUpLaunchCondition parses the command line, and the presence of a -m argument marks a launch
 * from the launch utility. In that case machine, port, security and display name come from the
 * arguments; otherwise machine, port and security come from app settings. The chosen values are
 * kept in static fields that GetBaseZipPath reuses for a per-machine cache folder, and
 * LaunchEndpoint is built from them. SetUpLaunchCondition must therefore run before LaunchEndpoint
 * or GetBaseZipPath is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRA.BusinessCore.Discovery;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.BusinessCore.Security;
using TELTATRA.Extensions;
using TELTATRA.Navigation.UI.WPF.Resources;
using UiResources = TELTATRA.Navigation.Strings.Resources.NavigationStringResources;

namespace TELTATRA.Navigation.UI.WPF
{
   public static class LaunchInfoProvider
   {
      /// <summary>
      /// ParseArguments lowercases every key, so "-N" and "-n" on the command line both match these
      /// constants.
      /// </summary>
      private const string NameArgumentKey = "-n";
      private const string MachineArgumentKey = "-m";
      private const string PortArgumentKey = "-p";
      private const string SecurityArgumentKey = "-s";

      private static IAppSettings _appSettings;
      private static bool _useSecure;
      private static string _machineName;
      private static int _port;

      public static bool IsLaunchedFromUtility { get; private set; }

      public static string Name { get; private set; }

      public static Endpoint LaunchEndpoint { get; private set; }

      /// <summary>
      /// App settings give the defaults: the machine name falls back to Environment.MachineName and
      /// the port to 4020. In utility mode the arguments override them. The mere presence of -s
      /// turns security on, whatever its value, and its absence turns it off even when settings say
      /// secure. Name is only assigned in utility mode.
      /// </summary>
      public static void SetUpLaunchCondition(string[] args, IAppSettings appSettings)
      {
         _appSettings = appSettings;

         var parameters = ParseArguments(args);
         IsLaunchedFromUtility = parameters.ContainsKey(MachineArgumentKey);

         _useSecure = appSettings.IsSecure;
         _machineName = appSettings.TryGetValue("NavigationMachineName",        Environment.MachineName);
         _port        = appSettings.TryGetValue("NavigationPort",           4020);

         if (!IsLaunchedFromUtility)
         {
            LaunchEndpoint = GetLaunchEndpoint(_machineName, _port, _useSecure, _appSettings); 
            return;
         }

         _useSecure   = parameters.ContainsKey(SecurityArgumentKey);
         _machineName = parameters[MachineArgumentKey];

         // The settings port is kept unless -p has a value that parses as an int; for example "-p
         // abc" leaves 4020 when settings hold no port.
         if (parameters.ContainsKey(PortArgumentKey) && int.TryParse(parameters[PortArgumentKey], out var parsedPort))
         {
            _port = parsedPort;
         }

         // Without -n the display name is the machine name, e.g. "-m host1" gives Name "host1".
         Name = parameters.ContainsKey(NameArgumentKey) ? parameters[NameArgumentKey] : _machineName;
         Logger.Log(LogType.Trace, 1, IsLaunchedFromUtility  ? $"Workspace is being launched from Workspace Launch utility. " +
                                                               $"Machine name is {_machineName}, Security is {_useSecure}, Port is {_port}, Name is {Name}"
                                                             : "Workspace is not being launched from Workspace Launch utility");

         LaunchEndpoint = GetLaunchEndpoint(_machineName, _port, _useSecure, _appSettings);
      }

      /// <summary>
      /// Outside utility mode the shared cache folder is returned without being created. In utility
      /// mode a subfolder named after the launch machine is appended and created if missing. A
      /// failure there is only logged, and the path is still returned.
      /// </summary>
      public static string GetBaseZipPath()
      {
         var path = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}\TELTATRA Software\Workspace Cache\";
         if (!IsLaunchedFromUtility) return path;

         path = $@"{path}{_machineName}\";

         try
         {
            if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
         }
         catch (Exception exception)
         {
            Logger.LogException(exception, message: $"Unable to create or verify that directory exists: {path}");
         }

         return path;
      }

      /// <summary>
      /// The first element is skipped. A token starting with "-" becomes a lowercased key with an
      /// empty value, and the next non-dash token becomes its value, keeping its case. A value with
      /// no pending key is ignored, and a repeated key keeps its latest value. For example, {"x",
      /// "-M", "Host1", "-s", "-p", "5000"} gives -m=Host1, -s=empty, -p=5000.
      /// </summary>
      private static Dictionary<string, string> ParseArguments(string[] args)
      {
         var parameters = new Dictionary<string, string>();
         if (args == null || args.Length <= 1) return parameters;

         string lastKey = null;

         foreach (string arg in args.Skip(1))
         {
            if (string.IsNullOrWhiteSpace(arg)) continue;

            var argument = arg.Trim();

            Logger.Log(LogType.Trace, 1, $"Parsing Command Line Argument, {arg}");

            if (argument.StartsWith("-"))
            {
               argument = argument.ToLowerInvariant();
               if (!parameters.ContainsKey(argument))
               {
                  parameters.Add(argument, string.Empty);
               }

               lastKey = argument;
               continue;
            }

            if (lastKey != null)
            {
               parameters[lastKey] = argument;
               lastKey = null;
            }
         }

         return parameters;
      }

      /// <summary>
      /// Each call builds its own logger, lock factory and certificate manager, so endpoints from
      /// separate calls share none of them.
      /// </summary>
      private static Endpoint GetLaunchEndpoint(string machineName, int port, bool isSecured, IAppSettings settings)
      {
         var logger         = new RuntimeLogger();
         var lockFactory    = new AsyncLockFactory();
         var moduleInfo    = new ModuleInformation { Type = "Navigation", ModuleNamespace = "TELTATRA.Navigation", MachineName = machineName, Port = port };
         var certificateManager = new CertificateManager(lockFactory, new CryptoHelper(), logger);

         return new Endpoint(moduleInfo, lockFactory, settings, certificateManager, logger, null, isSecured);
      }
   }
}
