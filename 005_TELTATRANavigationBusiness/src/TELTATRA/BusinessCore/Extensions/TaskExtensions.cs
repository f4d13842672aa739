using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Waits for the task and returns its result (its exception is thrown as is)
        /// </summary>
        public static T RunSync<T>(this Task<T> task)
        {
            return task.GetAwaiter().GetResult();
        }
    }
}
