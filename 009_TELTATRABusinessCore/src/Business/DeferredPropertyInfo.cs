using Csla;
using Csla.Serialization.Mobile;
using System;
using System.Threading.Tasks;

namespace TELTATRA.BusinessCore.Business
{
    /// <summary>
    /// A 'deferred' property that can be fetched when needed.
    /// </summary>
    /// <typeparam name="TValue">Type of the property value</typeparam>
    /// <typeparam name="TOwner">Type of the parent/owner object</typeparam>
    public class DeferredPropertyInfo<TOwner, TValue> : PropertyInfo<TValue>
    {
        /// <summary>
        /// The valueFactoryDelegate property
        /// </summary>
        public Func<TOwner, Task<TValue>> ValueFactoryDelegate { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredPropertyInfo"/> class.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <param name="valueFactoryDelegate">The value factory method.</param>
        public DeferredPropertyInfo(PropertyInfo<TValue> propertyInfo, Func<TOwner, Task<TValue>> valueFactoryDelegate):
            base(propertyInfo.Name, propertyInfo.FriendlyName, typeof(TOwner), propertyInfo.DefaultValue, propertyInfo.RelationshipType)
        {
            ValueFactoryDelegate = valueFactoryDelegate;
        }
    }
}
