/*
 * Helpers over sequences. AppendFailed merges failed GenericResult items into one result whose
 * error text has one line per failure. ToCollection copies a sequence into a Collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using TELTATRA.BusinessCore.MessageData;

namespace TELTATRA.BusinessCore.Extensions
{
    public static class EnumerableExtensions
    {		
        public static GenericResult<List<T>> AppendFailed<T>(this IEnumerable<T> items, Func<T, bool> failedEvaluator = null, Func<T, string> failedString = null) where T : GenericResult
        {
            failedEvaluator ??= new Func<T, bool>(result => !result.Succeeded);
            // The source is enumerated exactly once here, and the evaluator and formatter then
            // work only on this list.
            var failedResults = items.Where(failedEvaluator).ToList();
            if (!failedResults.Any())
                return new GenericResult<List<T>>(new List<T>());
            
            var stringBuilder = new StringBuilder();
            failedString ??= new Func<T, string>(result => result.Error);
            foreach (var failed in failedResults)
                stringBuilder.AppendLine(failedString(failed));
            
            return new GenericResult<List<T>>(false, stringBuilder.ToString())
            {
                Result = failedResults,
            };
        }

        public static Collection<T> ToCollection<T>(this IEnumerable<T> items)
        {
            // The items are copied into a new list first, so later changes to the source sequence
            // do not show in the returned collection.
            return new Collection<T>(items.ToList());
        }
    }
}
