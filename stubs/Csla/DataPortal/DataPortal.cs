// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The data portal: it creates, fetches, saves, deletes and executes objects by calling the operation methods the
// objects mark with [Create], [Fetch], ..., chosen by the types of the arguments. When the appSetting
// CslaDataPortalProxy names a proxy type, each root operation goes through that proxy (IDataPortalServer) unless
// its method is marked [RunLocal]; without the setting, and for child operations, it runs in this process.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Csla.Core;
using Csla.Reflection;
using Csla.Server;
using Csla.Server.Hosts.HttpChannel;

namespace Csla
{
    [AttributeUsage(AttributeTargets.Method)] public class CreateAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class FetchAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class InsertAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class UpdateAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class DeleteSelfAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class DeleteAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class ExecuteAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class CreateChildAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class FetchChildAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class InsertChildAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class UpdateChildAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public class DeleteSelfChildAttribute : Attribute { }

    /// <summary>Marks an operation that runs on the client even with a remote portal.</summary>
    [AttributeUsage(AttributeTargets.Method)] public class RunLocalAttribute : Attribute { }

    /// <summary>Marks a field that n-level undo leaves alone.</summary>
    [AttributeUsage(AttributeTargets.Field)] public class NotUndoableAttribute : Attribute { }

    /// <summary>Names the server a remote data portal routes a type to.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataPortalServerRoutingTagAttribute : Attribute
    {
        public DataPortalServerRoutingTagAttribute(string routingTag)
        {
            RoutingTag = routingTag;
        }

        public string RoutingTag { get; }
    }

    public static class ApplicationContext
    {
        public enum ExecutionLocations
        {
            Client,
            MobileClient,
            Server
        }

        internal const int DefaultWaitForIdleTimeoutInSeconds = 90;

        private static ContextDictionary _clientContext = new ContextDictionary();
        private static ContextDictionary _globalContext = new ContextDictionary();

        /// <summary>Always Client: the server side of a remote portal is not part of this stand-in.</summary>
        public static ExecutionLocations ExecutionLocation { get; } = ExecutionLocations.Client;

        public static string DataPortalUrlString { get; set; } = ConfigurationManager.AppSettings["CslaDataPortalUrl"];

        public static Uri DataPortalUrl => new Uri(DataPortalUrlString);

        public static string AuthenticationType { get; set; } = ConfigurationManager.AppSettings["CslaAuthentication"] ?? "Csla";

        public static string VersionRoutingTag { get; set; } = ConfigurationManager.AppSettings["CslaVersionRoutingTag"];

        public static IPrincipal User
        {
            get => Thread.CurrentPrincipal;
            set => Thread.CurrentPrincipal = value;
        }

        public static ContextDictionary ClientContext => _clientContext;

        public static ContextDictionary GlobalContext => _globalContext;
    }

    [Serializable]
    public class DataPortalException : Exception
    {
        public DataPortalException(string message) : base(message) { }

        public DataPortalException(string message, Exception ex) : base(message, ex) { }

        /// <summary>An error sent back by a remote portal.</summary>
        public DataPortalException(HttpErrorInfo info) : base(info.Message)
        {
            ErrorInfo = info;
        }

        protected DataPortalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public HttpErrorInfo ErrorInfo { get; }

        /// <summary>The exception the business code threw, below the data portal's wrappers.</summary>
        public Exception BusinessException
        {
            get
            {
                var ex = InnerException;
                while (ex != null && (ex is DataPortalException || ex is TargetInvocationException) && ex.InnerException != null)
                    ex = ex.InnerException;
                return ex;
            }
        }

        public string BusinessExceptionMessage
        {
            get
            {
                if (ErrorInfo != null)
                {
                    var info = ErrorInfo;
                    while (info.InnerError != null) info = info.InnerError;
                    return info.Message;
                }
                return BusinessException?.Message ?? Message;
            }
        }
    }

    public static class DataPortal
    {
        private static readonly object[] NoArguments = new object[0];

        /// <summary>The proxy type the appSetting CslaDataPortalProxy names; null runs every operation here.</summary>
        private static readonly Lazy<Type> ProxyType = new Lazy<Type>(() =>
        {
            var name = ConfigurationManager.AppSettings["CslaDataPortalProxy"];
            return string.IsNullOrWhiteSpace(name) ? null : Type.GetType(name, true);
        });

        public static async Task<T> CreateAsync<T>() => (T)await Create(typeof(T), NoArguments);

        public static async Task<T> CreateAsync<T>(object criteria) => (T)await Create(typeof(T), new[] { criteria });

        public static async Task<T> FetchAsync<T>() => (T)await Fetch(typeof(T), NoArguments);

        public static async Task<T> FetchAsync<T>(object criteria) => (T)await Fetch(typeof(T), new[] { criteria });

        public static async Task<T> UpdateAsync<T>(T obj) => (T)await Update(obj);

        public static async Task<T> ExecuteAsync<T>(T command) => (T)await Update(command);

        public static Task DeleteAsync<T>(object criteria) =>
            Run(typeof(T), typeof(DeleteAttribute), new[] { criteria }, (proxy, context) => proxy.Delete(typeof(T), criteria, context, false),
                async () =>
                {
                    await DeleteObject(typeof(T), new[] { criteria });
                    return null;
                });

        private static Task<object> Create(Type type, object[] args) =>
            Run(type, typeof(CreateAttribute), args, (proxy, context) => proxy.Create(type, Criteria(args), context, false), () => CreateObject(type, args, false));

        private static Task<object> Fetch(Type type, object[] args) =>
            Run(type, typeof(FetchAttribute), args, (proxy, context) => proxy.Fetch(type, Criteria(args), context, false), () => FetchObject(type, args));

        private static Task<object> Update(object obj) =>
            Run(obj.GetType(), UpdateOperation(obj), NoArguments, (proxy, context) => proxy.Update(obj, context, false), () => UpdateObject(obj));

        private static object Criteria(object[] args) => args.Length == 0 ? null : args[0];

        /// <summary>
        /// Sends a root operation through the configured proxy and returns its object or throws its error; runs it
        /// here when no proxy is configured or the method it calls is marked [RunLocal].
        /// </summary>
        private static async Task<object> Run(Type type, Type attributeType, object[] args,
            Func<IDataPortalServer, DataPortalContext, Task<DataPortalResult>> remote, Func<Task<object>> local)
        {
            var method = MethodCaller.FindMethod(type, attributeType, args);
            if (ProxyType.Value == null || method != null && method.IsDefined(typeof(RunLocalAttribute), true)) return await local();

            var operation = attributeType.Name.Replace("Attribute", "");
            DataPortalResult result;
            try
            {
                result = await remote((IDataPortalServer)Activator.CreateInstance(ProxyType.Value), new DataPortalContext());
            }
            catch (Exception ex)
            {
                throw new DataPortalException($"DataPortal.{operation} failed ({ex.Message})", ex);
            }
            if (result.Error != null)
                throw new DataPortalException($"DataPortal.{operation} failed ({result.Error.Message})", result.Error);
            return result.ReturnObject;
        }

        internal static async Task DeleteObject(Type type, object[] args) =>
            await Call(NewObject(type), typeof(DeleteAttribute), args, true);

        public static T CreateChild<T>(params object[] parameters) => (T)CreateObject(typeof(T), parameters, true).GetAwaiter().GetResult();

        public static async Task<T> CreateChildAsync<T>(params object[] parameters) => (T)await CreateObject(typeof(T), parameters, true);

        public static void UpdateChild(object child, params object[] parameters) => UpdateChildAsync(child, parameters).GetAwaiter().GetResult();

        /// <summary>Deletes, inserts or updates a child object (or every item of a child list) as its status asks.</summary>
        public static async Task UpdateChildAsync(object child, params object[] parameters)
        {
            switch (child)
            {
                case BusinessBase obj:
                    if (obj.IsDeleted)
                    {
                        if (!obj.IsNew) await Call(obj, typeof(DeleteSelfChildAttribute), parameters, true);
                        ((IDataPortalTarget)obj).MarkNew();
                    }
                    else if (obj.IsNew)
                    {
                        await Call(obj, typeof(InsertChildAttribute), parameters, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    else if (obj.IsDirty)
                    {
                        await Call(obj, typeof(UpdateChildAttribute), parameters, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    break;
                case IChildListUpdate list:
                    if (!await Call(list, typeof(UpdateChildAttribute), parameters, false))
                        await list.UpdateChildrenAsync(parameters);
                    break;
            }
        }

        internal static async Task<object> CreateObject(Type type, object[] args, bool isChild)
        {
            var obj = NewObject(type);
            if (isChild) (obj as IDataPortalTarget)?.MarkAsChild();
            var found = await Call(obj, isChild ? typeof(CreateChildAttribute) : typeof(CreateAttribute), args, args.Length > 0);
            if (obj is IDataPortalTarget target) target.MarkNew();
            // without a create method, a new editable object still gets its rules checked
            if (!found && obj is BusinessBase businessObject) businessObject.CheckRules();
            return obj;
        }

        internal static async Task<object> FetchObject(Type type, object[] args)
        {
            var obj = NewObject(type);
            await Call(obj, typeof(FetchAttribute), args, true);
            (obj as IDataPortalTarget)?.MarkOld();
            return obj;
        }

        /// <summary>The operation an update calls: by the status of an editable object, else Execute for a command that has one.</summary>
        private static Type UpdateOperation(object obj)
        {
            switch (obj)
            {
                case BusinessBase businessObject:
                    return businessObject.IsDeleted ? typeof(DeleteSelfAttribute) : businessObject.IsNew ? typeof(InsertAttribute) : typeof(UpdateAttribute);
                case IChildListUpdate _:
                    return typeof(UpdateAttribute);
                default:
                    return MethodCaller.FindMethod(obj.GetType(), typeof(ExecuteAttribute), NoArguments) != null ? typeof(ExecuteAttribute) : typeof(UpdateAttribute);
            }
        }

        internal static async Task<object> UpdateObject(object obj)
        {
            var operation = UpdateOperation(obj);
            switch (obj)
            {
                case BusinessBase businessObject:
                    if (!businessObject.IsDeleted || !businessObject.IsNew) await Call(obj, operation, NoArguments, true);
                    if (businessObject.IsDeleted) ((IDataPortalTarget)obj).MarkNew();
                    else ((IDataPortalTarget)obj).MarkOld();
                    break;
                case IChildListUpdate list:
                    if (!await Call(obj, operation, NoArguments, false))
                        await list.UpdateChildrenAsync(NoArguments);
                    break;
                default:
                    await Call(obj, operation, NoArguments, true);
                    break;
            }
            return obj;
        }

        private static object NewObject(Type type) =>
            Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, null, null);

        /// <summary>Calls the operation method that fits the arguments; false when there is none and none is required.</summary>
        private static async Task<bool> Call(object obj, Type attributeType, object[] args, bool required)
        {
            var operation = attributeType.Name.Replace("Attribute", "");
            var method = MethodCaller.FindMethod(obj.GetType(), attributeType, args ?? NoArguments);
            if (method == null)
            {
                if (!required) return false;
                throw new DataPortalException($"DataPortal.{operation} failed (no {operation} method in {obj.GetType().Name} for these arguments)");
            }

            try
            {
                var result = method.Invoke(obj, args ?? NoArguments);
                if (result is Task task) await task;
            }
            catch (Exception ex)
            {
                var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                throw new DataPortalException($"DataPortal.{operation} failed ({inner.Message})", inner);
            }
            return true;
        }
    }
}

namespace Csla.Core
{
    /// <summary>A child list the data portal saves item by item.</summary>
    internal interface IChildListUpdate
    {
        Task UpdateChildrenAsync(object[] parameters);
    }
}

namespace Csla.Reflection
{
    /// <summary>Finds the operation method of a type that best fits a list of arguments.</summary>
    public static class MethodCaller
    {
        public static MethodInfo FindMethod(Type type, Type attributeType, object[] args)
        {
            var candidates = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!method.IsDefined(attributeType, true)) continue;
                    // an override found lower down stands for the method it overrides
                    if (candidates.Any(c => c.Name == method.Name && SameParameters(c, method))) continue;
                    candidates.Add(method);
                }
            }

            MethodInfo best = null;
            var bestScore = -1;
            foreach (var method in candidates)
            {
                var score = Score(method.GetParameters(), args);
                if (score > bestScore)
                {
                    best = method;
                    bestScore = score;
                }
            }
            return best;
        }

        private static bool SameParameters(MethodInfo a, MethodInfo b) =>
            a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        /// <summary>-1 when the arguments do not fit; else higher for closer fits (exact types count most).</summary>
        private static int Score(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return -1;
            var score = 0;
            for (var i = 0; i < args.Length; i++)
            {
                var parameterType = parameters[i].ParameterType;
                if (args[i] == null)
                {
                    if (parameterType.IsValueType && Nullable.GetUnderlyingType(parameterType) == null) return -1;
                    score += 1;
                }
                else if (parameterType == args[i].GetType()) score += 3;
                else if (parameterType.IsInstanceOfType(args[i])) score += 2;
                else return -1;
            }
            return score;
        }
    }
}

namespace Csla.Threading
{
    /// <summary>The stand-in's own wait for CheckRulesAsync (the namespace also serves the project's using).</summary>
    internal static class BusyHelper
    {
        /// <summary>Waits until the object is no longer busy; throws TimeoutException after the timeout.</summary>
        public static async Task WaitForIdle(INotifyBusy obj, TimeSpan timeout)
        {
            var start = DateTime.UtcNow;
            while (obj.IsBusy)
            {
                if (DateTime.UtcNow - start > timeout) throw new TimeoutException("The object stayed busy");
                await Task.Delay(10);
            }
        }
    }
}
