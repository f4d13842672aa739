/*
 * Marks each derived business object as a child once creation, fetch or loading from a source
 * completes in the base class.
 */
using System;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.SearchCriteria;

namespace TELTATRA.BusinessCore.Business
{
    [Serializable]
    public abstract class Win911ChildBase<T> : Win911BusinessBase<T>
        where T : Win911ChildBase<T>

    {
        protected override async Task PerformCreate()
        {
            // If the awaited base step throws, MarkAsChild is never reached and the object stays
            // unmarked.
            await base.PerformCreate();

            MarkAsChild();
        }

        protected override async Task PerformFetch(SearchCriteria<T> criteria)
        {
            await base.PerformFetch(criteria);

            MarkAsChild();
        }

        protected override async Task LoadFromSource(Func<Csla.Core.IPropertyInfo, bool, object> valueGetter)
        {
            await base.LoadFromSource(valueGetter);

            MarkAsChild();
        }
    }
}
