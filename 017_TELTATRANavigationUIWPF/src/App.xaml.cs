/*
 * Downloads UI module packages, builds a MEF composition container from them, and resolves
 * assemblies out of the extracted package folders. InitializeContainer asks FindGuiHostsCommand
 * for package locations. PopulateCatalogs then points the data portal at each module, fetches or
 * reuses every package in parallel, and aggregates one directory catalog per package with one for
 * the application folder. Packages are cached under the common application data folder by type and
 * version, and ModulesPath maps each package name to its folder so FindAssembly can search it
 * later. The static container and catalog list are shared state, torn down by DisposeContainer
 * before each rebuild and on disposal.
 */
namespace TELTATRA.Navigation.UI.WPF
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.ComponentModel.Composition.Hosting;
	using System.ComponentModel.Composition.Primitives;
	using System.IO;
	using System.IO.Compression;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Threading;
	using BusinessCore.DTOs;
	using BusinessCore.Helpers;
	using BusinessCore.MessageData;
	using global::Telerik.Windows.Controls;
	using PresentationCore.Helpers;
	using PresentationCore.Interfaces;
	using Strings.Resources;
	using Helpers;
	using MainPage;
	using Business.Commands;
	using BusinessCore.Discovery;
	using BusinessCore.Interfaces;
	using BusinessCore.Interfaces.Services;
	using BusinessCore.Security;
	using ProtoBuf.Grpc.Client;
	using TELTATRA.Extensions;
	using BusinessCore.Extensions;

	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App
		: IDisposable, ICompose
	{
		/// <summary>
		/// Null until PopulateCatalogs succeeds, and again after DisposeContainer; the composition
		/// methods below return nothing or empty sequences while it is null.
		/// </summary>
		public static CompositionContainer Container
		{
			get;
			private set;
		}

		/// <summary>
		/// Maps a package name (its relative path cut at ".WPF.zip") to its extraction folder; a
		/// repeated name keeps the last path written. It is filled from package tasks that run in
		/// parallel.
		/// </summary>
		private static readonly ConcurrentDictionary<string, string> ModulesPath =
			new ConcurrentDictionary<string, string>();

		/// <summary>
		/// Every catalog created for the current container, kept so DisposeContainer can dispose
		/// them together.
		/// </summary>
		private static readonly List<ComposablePartCatalog> _catalogs =
			new List<ComposablePartCatalog>();

		public static IAppSettings AppSettings { get; } = new AppSettings(null, null);

		/// <summary>
		/// When the command fails, a missing or empty location list gives an error, a stated reason
		/// is logged as a warning and returned, and any other case gives a failed result with no
		/// message. Exceptions are logged and returned as a failed result.
		/// </summary>
		public static async Task<GenericResult> InitializeContainer()
		{
			try
			{
				var command = await FindGuiHostsCommand.DoWork();
				if (!command.Result)
				{
					if (command.Locations == null || !command.Locations.Any())
					{
						return new GenericResult(NavigationStringResources.Error_FindGuiHostsCommandReturnedNull);
					}

					if (!string.IsNullOrEmpty(command.Reason))
					{
						var message =
							NavigationStringResources.Error_GuiHosts_PartialResults
							+ "\n" + command.Reason;
						Logger.Log(LogType.Warning, 1, message);
						return new GenericResult(message);
					}

					return new GenericResult(false);
				}

				return await PopulateCatalogs(command.Locations);
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
				return new GenericResult(ex.Message);
			}
		}

		/// <summary>
		/// Only *.exe files are scanned for parts. Passing a package also records its folder for
		/// later assembly lookup.
		/// </summary>
		private static DirectoryCatalog GetDirectoryCatalog(string path, ModuleUiComponentDto package = null)
		{
			var catalog = new DirectoryCatalog(path, "*.exe");

			if (package != null)
			{
				var packageName = RemovePackageExtension(package.RelativePath);
				ModulesPath.AddOrUpdate(packageName, path, (key, old) => path);
			}

			return catalog;
		}
		/// <summary>
		/// Cuts at the first ".WPF.zip", ignoring case, and drops everything after it, so
		/// "Maps.WPF.zip?v=2" gives "Maps". Null or blank input comes back unchanged.
		/// </summary>
		private static string RemovePackageExtension(string packageName)
		{
			// Any files entered with incorrect naming conventions will break the workspace
			// we can't do anything to prevent that. 
			if (string.IsNullOrWhiteSpace(packageName))
			{
				return packageName;
			}
			var extensions = new[] { ".WPF.zip", };
			foreach  (var extension in extensions)
			{
				var index = packageName.IndexOf(extension, StringComparison.OrdinalIgnoreCase);
				if (index >= 0)
				{
					return packageName.Substring(0, index);
				}
			}

			return packageName;
		}

		private static async Task<GenericResult> PopulateCatalogs(List<ModuleUiComponentDto> packages)
		{
			// The data portal gets one endpoint per package before any download starts.
			DataPortalProxy.UpdateEndpoints(packages.Select(p => CreateEndpoint(p.ModuleInformation)).ToList());
			// The previous container and its catalogs are released so the new container does not
			// mix old and new parts.
			DisposeContainer();

			// First we need to find the modules that needs to be downloaded
			var tasks = new List<Task<GenericResult<DirectoryCatalog>>>();
			foreach (var package in packages)
			{
				tasks.Add(GetRemoteCatalog(package));
			}

			// Execute all the package downloads in parallel to improve performance
			var results = await Task.WhenAll(tasks);
			var failures = results.Where(r => !r.Succeeded).ToList();

			// Error texts are joined one per line. The catalogs that did resolve are added to
			// _catalogs so the following DisposeContainer disposes them, which leaves Container
			// null.
			if (failures.Any())
			{
				// While we have errors we will catch them into an aggregate
				StringBuilder builder = new StringBuilder();
				failures.ForEach(f => builder.AppendLine(f.Error));
				_catalogs.AddRange(results.Where(c => c.Result != null).Select(c => c.Result));
				DisposeContainer();
				return new GenericResult(builder.ToString());
			}

			// The application base folder comes first, followed by one catalog per package in the
			// order the packages were listed.
			var catalogs = new List<ComposablePartCatalog>
			{
				GetDirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory)
			};
			catalogs.AddRange(results.Select(s => s.Result));

			var programmatical_catalog = new AggregateCatalog(catalogs);

			// Both the individual catalogs and the aggregate are tracked so all of them are
			// disposed later.
			_catalogs.AddRange(catalogs);
			_catalogs.Add(programmatical_catalog);

			Container = new CompositionContainer(programmatical_catalog);

			return new GenericResult(true);
		}

		/// <summary>
		/// An existing package folder is reused without downloading, so the cache is keyed only by
		/// type and version. Errors are logged and returned rather than thrown, so Task.WhenAll in
		/// PopulateCatalogs always completes with a result for each package.
		/// </summary>
		private static async Task<GenericResult<DirectoryCatalog>> GetRemoteCatalog(ModuleUiComponentDto package)
		{
			var result = IsPackageAlreadyDownloaded(package);
			if (result.Succeeded)
			{
				return result;
			}

			try
			{
				// With no explicit file name, the last URL segment without its query is used.
				var fileName = string.IsNullOrWhiteSpace(package.FileName)
					? GetFileName(package.RelativePath)
					: package.FileName;

				var packagePath = GetPackagePath(fileName);
				var directory = GetPackageDirectory(package);

				// Download package in the background
				await Task.Run(() => DownloadPackage(package, directory, packagePath));

				// after download return a new directory catalog
				return new GenericResult<DirectoryCatalog>(GetDirectoryCatalog(directory, package));
			}
			catch (Exception ex)
			{
				var message = string.Format(
					NavigationStringResources.Message_UnableToCompletePackageIntegrationFor, 
					package.Type, ex.Message);
				Logger.LogException(ex, message: message);
				return new GenericResult<DirectoryCatalog>(false, message);
			}
		}

		/// <summary>
		/// Order matters: old files go first, so the zip is written into an empty file and
		/// extraction finds no existing package folder.
		/// </summary>
		private static async Task DownloadPackage(ModuleUiComponentDto package, string directory, string packagePath)
		{
			await DeletePreviousFiles(directory, packagePath);
			await DownloadZipFile(package, packagePath);
			ExtractZip(packagePath, directory);
		}

		/// <summary>
		/// Deleting the old zip means the append in DownloadZipFile starts at offset zero.
		/// </summary>
		private static async Task DeletePreviousFiles(string directory, string packagePath)
		{
			// remove files from previous downloads
			await DeleteDirectory(directory);
			if (File.Exists(packagePath))
			{
				File.Delete(packagePath);
			}
		}

		/// <summary>
		/// Either asks the module's gRPC GUI host for the zip bytes or downloads RelativePath
		/// directly as a URL.
		/// </summary>
		private static async Task DownloadZipFile(ModuleUiComponentDto package, string packagePath)
		{
			if (package.UseGuiService)
			{
				// This endpoint is used only for this download and is disposed with the call
				// invoker it produced.
				using (var endpoint = CreateEndpoint(package.ModuleInformation))
				{
					var channel = await endpoint.GetCallInvoker();
					// Thrown exceptions here are caught and reported by GetRemoteCatalog.
					if (!channel.Succeeded)
					{
						throw new Exception(channel.Error);
					}

					// open the file only when there is content
					var serviceResult = await channel.Result.CreateGrpcService<IGuiHost>().GetZipFile();
					if (!serviceResult.Succeeded)
					{
						throw new Exception(string.Format(
							NavigationStringResources.Message_UnableToDownloadZipFileFrom, package.RelativePath));
					}

					using (var fileStream = File.Open(packagePath, FileMode.OpenOrCreate))
					{
						// Because DeletePreviousFiles removed any earlier zip, seeking to the end
						// still writes from the start of the file.
						fileStream.Seek(0, SeekOrigin.End);
						await fileStream.WriteAsync(serviceResult.Result, 0, serviceResult.Result.Length);
					}
				}
			}
			else
			{
				using (var client = new System.Net.WebClient())
				{
					await client.DownloadFileTaskAsync(package.RelativePath, packagePath);
				}
			}
		}

		/// <summary>
		/// A folder's existence is the only check. ExtractZip moves a folder into place only after
		/// extraction completes, so a present folder means the extraction finished.
		/// </summary>
		private static GenericResult<DirectoryCatalog> IsPackageAlreadyDownloaded(ModuleUiComponentDto data)
		{
			var directory = GetPackageDirectory(data);
			var result = new GenericResult<DirectoryCatalog>();

			// if the directory exists, add it to the catalogs
			if (Directory.Exists(directory))
			{
				result.Succeeded = true;
				result.Result = GetDirectoryCatalog(directory, data);
			}
			return result;
		}

		/// <summary>
		/// Deletion errors are logged and swallowed, so a download can still be attempted
		/// afterwards.
		/// </summary>
		private static async Task DeleteDirectory(string directory)
		{
			try
			{
				if (!Directory.Exists(directory))
				{
					return;
				}

				// This might fail depending on the writing operations of the process.
				Directory.Delete(directory, true);

				// Polls in 500 ms steps until the folder is actually gone, so the later move into
				// this path does not collide with it.
				while (Directory.Exists(directory))
				{
					await Task.Delay(TimeSpan.FromMilliseconds(500));
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		/// <summary>
		/// Any stale ".partial" folder is removed first, because extraction into an existing folder
		/// throws on files that already exist.
		/// </summary>
		private static void ExtractZip(string zipPath, string directory)
		{
			// extract into a temporary folder so the package folder only appears once complete
			var tempDirectory = directory + ".partial";
			if (Directory.Exists(tempDirectory))
			{
				Directory.Delete(tempDirectory, true);
			}

			ZipFile.ExtractToDirectory(zipPath, tempDirectory);
			Directory.Move(tempDirectory, directory);
		}

		/// <summary>
		/// For example, type "Maps" with version "2.1" gives "...\TELTATRA Software\Workspace
		/// Cache\Maps 2.1". GetPackagePath(null) supplies the folder with its trailing backslash.
		/// </summary>
		private static string GetPackageDirectory(ModuleUiComponentDto package)
		{
			return GetPackagePath(null) + package.Type + " " + package.Version;
		}

		private static string GetPackagePath(string fileName)
		{
			return
				Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
				+ @"\TELTATRA Software\Workspace Cache\" + (fileName ?? string.Empty);
		}

		/// <summary>
		/// Each call builds its own logger, lock factory and certificate manager. Whether the
		/// connection is secured comes from the launch endpoint.
		/// </summary>
		private static Endpoint CreateEndpoint(ModuleInformation information)
		{
			var logger = new RuntimeLogger();
			var lockFactory = new AsyncLockFactory();
			return new Endpoint(information, lockFactory, AppSettings, new CertificateManager(lockFactory, new CryptoHelper(), logger), logger, null, LaunchInfoProvider.LaunchEndpoint.IsSecured);
		}

		/// <summary>
		/// For example, "pkgs/Maps.WPF.zip?x=1" gives "Maps.WPF.zip".
		/// </summary>
		private static string GetFileName(string path)
		{
			return path.Split('/').Last().Split('?').First();
		}

		#region Disposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The container is static, so disposing any App instance tears it down for the whole
		/// process.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}

			DisposeContainer();
		}

		private static void DisposeContainer()
		{
			_catalogs.ForEach(c => c.Dispose());
			_catalogs.Clear();
			Container?.Dispose();
			Container = null;
		}

		#endregion

		#region Composition

		/// <summary>
		/// Composes parts into the container
		/// </summary>
		/// <param name="attributedParts"></param>
		public void ComposeParts(params object[] attributedParts)
		{
			// Before a container exists, the parts stay uncomposed without any error.
			if (Container == null)
			{
				return;
			}

			Container.ComposeParts(attributedParts);
		}

		/// <summary>
		/// Each export's value is created only when its Lazy is first read.
		/// </summary>
		public IEnumerable<Lazy<T, TMetadata>> GetLazyExports<T, TMetadata>()
		{
			return Container?.GetExports<T, TMetadata>() ?? Enumerable.Empty<Lazy<T, TMetadata>>();
		}

		/// <summary>
		/// Unlike GetLazyExports, this creates every matching export at the moment of the call.
		/// </summary>
		public IEnumerable<T> GetTransientExports<T>()
		{
			return Container?.GetExportedValues<T>() ?? Enumerable.Empty<T>();
		}

		#endregion

		#region Construction

		public App()
		{
			// The resolve handlers are registered before any module assembly can be requested.
			CompositionProvider.Composer = this;
			AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += CurrentDomainOnReflectionOnlyAssemblyResolve;
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
			AppDomain.CurrentDomain.TypeResolve += CurrentDomain_TypeResolve;
			DispatcherUnhandledException += Application_UnhandledException;
			PresentationCore.Resources.Win911ThemeManager.Singleton.InitializeTheme(AppSettings, false, Helpers.NavigationStoredUserSettings.Configuration.IsDarkMode);
			PresentationCore.Resources.Win911ThemeManager.Singleton.ChangedLightDarkMode += (s, e) =>
			{
				Helpers.NavigationStoredUserSettings.Configuration.IsDarkMode = e;
			};
			PresentationCore.Resources.Win911ThemeManager.Singleton.SetLocalization(CultureManagerProgramData.CultureInfo);
			LocalizationManager.Manager = new LocalizationManager
			{
				ResourceManager = NavigationStringResources.ResourceManager
			};
			LocalizationManager.UseDynamicLocalization = true;
		}

		private Assembly CurrentDomainOnReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
		{
			return FindAssembly(args, true);
		}

		private Assembly CurrentDomain_TypeResolve(object sender, ResolveEventArgs args)
		{
			return FindAssembly(args, false);
		}

		private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			return FindAssembly(args, false);
		}

		/// <summary>
		/// Returns null for resource assemblies and for names not found. A name already loaded in
		/// the domain is returned first. Otherwise only the module folder whose key matches the
		/// current workspace URI is searched, recursively, for a dll whose full name matches
		/// exactly.
		/// </summary>
		private Assembly FindAssembly(ResolveEventArgs args, bool reflectionOnly)
		{
			var name = args.Name;

			// We should avoid resource assemblies.
			if (name.Contains(".resources"))
			{
				return null;
			}

			// First, we will perform a simple search to avoid copies with the domain
			var assembly =
				(reflectionOnly
					? AppDomain.CurrentDomain.ReflectionOnlyGetAssemblies()
					: AppDomain.CurrentDomain.GetAssemblies())
					.FirstOrDefault(loadedAssembly => loadedAssembly.FullName == args.Name);

			// if we can find it, return it
			if (assembly != null)
			{
				return assembly;
			}

			// otherwise do an extensive search into the downloaded modules
			// this assembly could exist in a dependency that has been downloaded
			try
			{
				var uri = WorkspacePage.WorkspaceUri;
				if (string.IsNullOrWhiteSpace(uri))
				{
					return null;
				}

				var file = RemovePackageExtension(uri);
				foreach (var module in ModulesPath)
				{
					if (!string.Equals(file, module.Key, StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					var files = Directory.GetFiles(module.Value, "*.dll", SearchOption.AllDirectories);
					foreach (var currentFile in files)
					{
						string currentName;
						try
						{
							// A reflection-only load reads the assembly identity without running
							// its code; a file that fails to load is logged and skipped.
							var current = Assembly.ReflectionOnlyLoadFrom(currentFile);
							currentName = current.FullName;

							if (reflectionOnly)
							{
								if (currentName == name)
								{
									return current;
								}
								continue;
							}
						}
						catch (Exception ex)
						{
							Logger.LogException(ex, message: "Error loading file '" + currentFile + "', this is an attempt to resolve assembly '" + name + "'");
							continue;
						}

						if (currentName != name)
						{
							continue;
						}

						// Only a matching file is loaded for execution, through the load-from
						// context.
						assembly = Assembly.LoadFrom(currentFile);
						return assembly;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex, message: "Error loading assembly '" + name + "'");
			}

			return assembly;
		}
		#endregion

		#region Application

		/// <summary>
		/// Start the start page
		/// </summary>
		/// <param name="e"></param>
		protected override void OnStartup(StartupEventArgs e)
		{
			// The UI synchronization context is set before the base startup so code that runs
			// later can marshal back to the dispatcher.
			BusinessCore.Extensions.Run.UiSynchronizationContext = new DispatcherSynchronizationContext(Current.Dispatcher);
			base.OnStartup(e);
			// Command-line launch conditions and settings are applied before the main page is
			// shown.
			LaunchInfoProvider.SetUpLaunchCondition(Environment.GetCommandLineArgs(), AppSettings);
			MainPage.MainPage.Instance.Show();
		}

		private void Application_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			try
			{
				var message = NavigationStringResources.Message_UnhandledErrorInApplication;
				Logger.LogException(e.Exception, message: message);
				MessageBox.Show(message + e.Exception.Message);
			}
			catch (Exception ex)
			{
				// Logging any failure here keeps the handler itself from throwing again.
				Logger.LogException(ex); //Prevent crashig
			}
		}

		#endregion
	}
}
