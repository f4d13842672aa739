// Stand-in for CSLA .NET 5 (not served by NuGet here): own code written from its callers.
// The local data portal: it creates, fetches, saves, deletes and executes objects in this process by calling the
// operation methods the objects mark with [Create], [Fetch], ... (or name DataPortal_XYZ / Child_XYZ),
// chosen by the types of the arguments. No remote portal runs here.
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

    /// <summary>Marks an operation that runs on the client even with a remote portal (all operations run locally here).</summary>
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

        /// <summary>Always Client: the data portal runs in this process.</summary>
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
        public DataPortalException(string message, object businessObject) : base(message)
        {
            BusinessObject = businessObject;
        }

        public DataPortalException(string message, Exception ex) : base(message, ex) { }

        public DataPortalException(string message, Exception ex, object businessObject) : base(message, ex)
        {
            BusinessObject = businessObject;
        }

        /// <summary>An error sent back by a remote portal.</summary>
        public DataPortalException(HttpErrorInfo info) : base(info.Message)
        {
            ErrorInfo = info;
        }

        protected DataPortalException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public object BusinessObject { get; }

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

        public static async Task<T> CreateAsync<T>() => (T)await CreateObject(typeof(T), NoArguments, false);

        public static async Task<T> CreateAsync<T>(object criteria) => (T)await CreateObject(typeof(T), new[] { criteria }, false);

        public static async Task<T> FetchAsync<T>() => (T)await FetchObject(typeof(T), NoArguments, false);

        public static async Task<T> FetchAsync<T>(object criteria) => (T)await FetchObject(typeof(T), new[] { criteria }, false);

        public static async Task<T> UpdateAsync<T>(T obj) => (T)await UpdateObject(obj);

        public static async Task<T> ExecuteAsync<T>(T command) => (T)await UpdateObject(command);

        public static Task DeleteAsync<T>(object criteria) => DeleteObject(typeof(T), new[] { criteria });

        internal static async Task DeleteObject(Type type, object[] args) =>
            await Call(NewObject(type), "Delete", typeof(DeleteAttribute), "DataPortal_Delete", args, true);

        public static T CreateChild<T>(params object[] parameters) => (T)CreateObject(typeof(T), parameters, true).GetAwaiter().GetResult();

        public static async Task<T> CreateChildAsync<T>(params object[] parameters) => (T)await CreateObject(typeof(T), parameters, true);

        public static T FetchChild<T>(params object[] parameters) => (T)FetchObject(typeof(T), parameters, true).GetAwaiter().GetResult();

        public static void UpdateChild(object child, params object[] parameters) => UpdateChildAsync(child, parameters).GetAwaiter().GetResult();

        /// <summary>Deletes, inserts or updates a child object (or every item of a child list) as its status asks.</summary>
        public static async Task UpdateChildAsync(object child, params object[] parameters)
        {
            switch (child)
            {
                case BusinessBase obj:
                    if (obj.IsDeleted)
                    {
                        if (!obj.IsNew) await Call(obj, "DeleteSelfChild", typeof(DeleteSelfChildAttribute), "Child_DeleteSelf", parameters, true);
                        ((IDataPortalTarget)obj).MarkNew();
                    }
                    else if (obj.IsNew)
                    {
                        await Call(obj, "InsertChild", typeof(InsertChildAttribute), "Child_Insert", parameters, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    else if (obj.IsDirty)
                    {
                        await Call(obj, "UpdateChild", typeof(UpdateChildAttribute), "Child_Update", parameters, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    break;
                case IChildListUpdate list:
                    if (!await Call(list, "UpdateChild", typeof(UpdateChildAttribute), "Child_Update", parameters, false))
                        await list.UpdateChildrenAsync(parameters);
                    break;
            }
        }

        internal static async Task<object> CreateObject(Type type, object[] args, bool isChild)
        {
            var obj = NewObject(type);
            if (isChild) (obj as IDataPortalTarget)?.MarkAsChild();
            var found = isChild
                ? await Call(obj, "CreateChild", typeof(CreateChildAttribute), "Child_Create", args, args.Length > 0)
                : await Call(obj, "Create", typeof(CreateAttribute), "DataPortal_Create", args, args.Length > 0);
            if (obj is IDataPortalTarget target) target.MarkNew();
            // without a create method, a new editable object still gets its rules checked
            if (!found && obj is BusinessBase businessObject) businessObject.CheckRules();
            return obj;
        }

        internal static async Task<object> FetchObject(Type type, object[] args, bool isChild)
        {
            var obj = NewObject(type);
            if (isChild) (obj as IDataPortalTarget)?.MarkAsChild();
            if (isChild) await Call(obj, "FetchChild", typeof(FetchChildAttribute), "Child_Fetch", args, true);
            else await Call(obj, "Fetch", typeof(FetchAttribute), "DataPortal_Fetch", args, true);
            (obj as IDataPortalTarget)?.MarkOld();
            return obj;
        }

        internal static async Task<object> UpdateObject(object obj)
        {
            switch (obj)
            {
                case BusinessBase businessObject:
                    if (businessObject.IsDeleted)
                    {
                        if (!businessObject.IsNew) await Call(obj, "DeleteSelf", typeof(DeleteSelfAttribute), "DataPortal_DeleteSelf", NoArguments, true);
                        ((IDataPortalTarget)obj).MarkNew();
                    }
                    else if (businessObject.IsNew)
                    {
                        await Call(obj, "Insert", typeof(InsertAttribute), "DataPortal_Insert", NoArguments, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    else
                    {
                        await Call(obj, "Update", typeof(UpdateAttribute), "DataPortal_Update", NoArguments, true);
                        ((IDataPortalTarget)obj).MarkOld();
                    }
                    break;
                case IChildListUpdate list:
                    if (!await Call(obj, "Update", typeof(UpdateAttribute), "DataPortal_Update", NoArguments, false))
                        await list.UpdateChildrenAsync(NoArguments);
                    break;
                default:
                    if (!await Call(obj, "Execute", typeof(ExecuteAttribute), "DataPortal_Execute", NoArguments, false))
                        await Call(obj, "Update", typeof(UpdateAttribute), "DataPortal_Update", NoArguments, true);
                    break;
            }
            return obj;
        }

        private static object NewObject(Type type) =>
            Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, null, null);

        /// <summary>Calls the operation method that fits the arguments; false when there is none and none is required.</summary>
        private static async Task<bool> Call(object obj, string operation, Type attributeType, string conventionName, object[] args, bool required)
        {
            var method = MethodCaller.FindMethod(obj.GetType(), attributeType, conventionName, args ?? NoArguments);
            if (method == null)
            {
                if (!required) return false;
                throw new DataPortalException($"DataPortal.{operation} failed (no {attributeType.Name.Replace("Attribute", "")} method in {obj.GetType().Name} for these arguments)", obj);
            }

            try
            {
                var result = method.Invoke(obj, args ?? NoArguments);
                if (result is Task task) await task;
            }
            catch (Exception ex)
            {
                var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                throw new DataPortalException($"DataPortal.{operation} failed ({inner.Message})", inner, obj);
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
        public static MethodInfo FindMethod(Type type, Type attributeType, string conventionName, object[] args)
        {
            var candidates = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!method.IsDefined(attributeType, true) && method.Name != conventionName) continue;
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
    public static class BusyHelper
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
