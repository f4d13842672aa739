using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TELTATRA.BusinessCore.Helpers;

namespace TELTATRA.OperatorWorkspace.Services
{
    /// <summary>
    /// Keeps one collection fetched from the Dispatcher and tells listeners when it was fetched again.
    /// </summary>
    public abstract class CollectionManager<TModel>
    {
        public event EventHandler CollectionCacheChanged;

        public NotificationSettingClient Client { get; set; } = NotificationSettingClient.Default;

        public IEnumerable<TModel> Cache { get; private set; } = new List<TModel>();

        protected abstract Task<IEnumerable<TModel>> Fetch();

        public async Task<IEnumerable<TModel>> GetAll(bool useCache)
        {
            if (!useCache)
            {
                Cache = (await Fetch()).ToList();
                CollectionCacheChanged?.Invoke(this, EventArgs.Empty);
            }

            return Cache;
        }

        public async Task UpdateCache()
        {
            try
            {
                await GetAll(false);
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
