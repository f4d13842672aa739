using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LiteDB;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.MessageData;
using TELTATRA.ControlCenter.WPF.DataRepository.Interfaces;
using TELTATRA.ControlCenter.WPF.DataRepository.Models;

namespace TELTATRA.ControlCenter.WPF.DataRepository.Repositories
{
    /// <summary>
    /// Base for the LiteDB-backed repositories. Each subclass picks its collection through
    /// ModelName. A change saved through any repository raises ModelChanged on every live
    /// repository instance.
    /// </summary>
    public abstract class BaseRepository<T> : IBaseRepository<T> where T : BaseModel
    {
        static BaseRepository()
        {
            // Keeps empty strings as empty when mapping to and from BSON, instead of storing them
            // as null. The setting is global, so it affects every LiteDB mapping in the process.
            BsonMapper.Global.EmptyStringToNull = false;
        }

        private readonly EventHandler _weakPropagateHandler;

        protected BaseRepository()
        {
            // Subscribes to a static event through a weak reference, so the subscription does not
            // keep this instance reachable.
            var weakThis = new WeakReference<BaseRepository<T>>(this);
            EventHandler handler = null;
            handler = (sender, e) =>
            {
                if (weakThis.TryGetTarget(out var target))
                {
                    target.HandlePropagateModelChanged(sender, e);
                }
                else
                {
                    _propagateModelChanged -= handler;
                }
            };
            _weakPropagateHandler = handler;
            _propagateModelChanged += handler;
        }

        ~BaseRepository()
        {
            _propagateModelChanged -= _weakPropagateHandler;
        }

        public abstract string ModelName { get; }
        /// <summary>
        /// Static, so it is shared across every repository type and instance. A save to one
        /// collection notifies listeners of all of them.
        /// </summary>
        private static event EventHandler _propagateModelChanged;
        public event EventHandler ModelChanged;

        /// <summary>
        /// Inserts when no document has this Id, otherwise updates. Change propagation runs in the
        /// background, so Save returns before listeners are notified. Errors are logged and
        /// returned as a failed result.
        /// </summary>
        public GenericResult Save(T value)
        {
            try
            {
                var collection = DatabaseProvider.ControlCenterDatabase.GetCollection<T>(ModelName, BsonAutoId.ObjectId);
                if (collection.FindById(value.Id) is null)
                {
                    collection.Insert(value);
                }
                else
                {
                    collection.Update(value);
                }

                // Started without waiting for it. Each call schedules its own delayed
                // notification.
                Task.Run(OnPropagateModelChanged);
                return new GenericResult(true);
            }
            catch (Exception e)
            {
                Logger.LogException(e);

                return new GenericResult(e.Message);
            }
        }

        public GenericResult Delete(Guid id)
        {
            try
            {
                // The result reports whether a document with this Id was removed. Listeners are
                // notified even when nothing was deleted.
                var result = DatabaseProvider.ControlCenterDatabase.GetCollection<T>(ModelName, BsonAutoId.ObjectId).Delete(id);
                Task.Run(OnPropagateModelChanged);
                return new GenericResult(result);
            }
            catch (Exception e)
            {
                Logger.LogException(e);

                return new GenericResult(e.Message);
            }
        }

        /// <summary>
        /// Reads every document in the collection. A single failure is retried once after 500 ms,
        /// and the second failure is logged and returned as a failed result.
        /// </summary>
        public GenericResult<List<T>> GetAll()
        {
            try
            {
                return new GenericResult<List<T>>(ReadAllDb());
            }
            catch (Exception)
            {
                //we try one more time after a short delay for the very very very rare case when 
                //we try to read and LiteDb is in the middle in an update of the file content
                try
                {
                    Thread.Sleep(500);
                    return new GenericResult<List<T>>(ReadAllDb());
                }
                catch (Exception exeption)
                {
                    Logger.LogException(exeption);

                    return new GenericResult<List<T>>(false, exeption.Message);
                }
            }
        }
        
        /// <summary>
        /// Returns the first document in the collection, or null when the collection is empty. It
        /// uses the same single retry as GetAll.
        /// </summary>
        public GenericResult<T> GetDefault()
        {
            try
            {
                return new GenericResult<T>(ReadDb());
            }
            catch (Exception)
            {
                //we try one more time after a short delay for the very very very rare case when 
                //we try to read and LiteDb is in the middle in an update of the file content
                try
                {
                    Thread.Sleep(500);
                    return new GenericResult<T>(ReadDb());
                }
                catch (Exception exeption)
                {
                    Logger.LogException(exeption);

                    return new GenericResult<T>(false, exeption.Message);
                }
            }
        }
        
        private T ReadDb()
        {
            return (T)Convert.ChangeType(DatabaseProvider.ControlCenterDatabase.GetCollection<T>(ModelName, BsonAutoId.ObjectId).FindAll().FirstOrDefault(), typeof(T));
        }

        private List<T> ReadAllDb()
        {
            return DatabaseProvider.ControlCenterDatabase.GetCollection<T>(ModelName, BsonAutoId.ObjectId).FindAll().ToList();
        }

        /// <summary>
        /// Each call waits 500 ms and then raises the event once. Several saves close together
        /// still produce one event per save.
        /// </summary>
        private static async void OnPropagateModelChanged()
        {
            await Task.Delay(500); //wait 500ms to collect all changes and propagate them once
            _propagateModelChanged?.Invoke(null, new EventArgs());
        }


        /// <summary>
        /// Re-raises the shared change event as this instance's own ModelChanged event, with this
        /// instance as the sender.
        /// </summary>
        private void HandlePropagateModelChanged(object sender, EventArgs e)
        {
            ModelChanged?.Invoke(this, new EventArgs());
        }
    }
}
