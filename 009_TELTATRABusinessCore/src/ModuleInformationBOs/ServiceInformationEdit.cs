/*
 * Child object describing one service a module exposes, as a contract name and a location URI.
 * Both properties go through a lock shared by every instance. IsContractMatch compares the last
 * dot-separated part of ContractName with a Type's simple name, logging and returning false on any
 * exception.
 */
using System;
using System.Linq;
using Csla;
using System.Security.Principal;
using System.Security.Permissions;
using TELTATRA.BusinessCore.Business;

namespace TELTATRA.BusinessCore.ModuleInformationBOs
{
    [Serializable]
    public class ServiceInformationEdit : Win911ChildObjectBase<ServiceInformationEdit>
    {
        #region Properties

        public static PropertyInfo<string> ContractNameProperty { get; } = RegisterProperty<string>(c => c.ContractName);
        public string ContractName
        {
            get => GetPropertyLocked(ContractNameProperty);
            set => SetPropertyLocked(ContractNameProperty, value);
        }

        public static PropertyInfo<Uri> LocationProperty { get; } = RegisterProperty<Uri>(c => c.Location);
        public Uri Location
        {
            get => GetPropertyLocked(LocationProperty);
            set => SetPropertyLocked(LocationProperty, value);
        }

        #endregion
        #region Locked Properties

        /// <summary>
        /// Static, so a single lock serializes property access across all instances rather than per
        /// object.
        /// </summary>
        private static readonly object _propertyLock = new object();
        
        private T GetPropertyLocked<T>(PropertyInfo<T> property)
        {
            lock (_propertyLock)
            {
                return GetProperty(property);
            }
        }

        private void SetPropertyLocked<T>(PropertyInfo<T> property, T value)
        {
            lock (_propertyLock)
            {
                SetProperty(property, value);
            }
        }

        #endregion

        public bool IsContractMatch(Type contract)
        {
            try
            {
                // ContractName's getter takes this same lock again. Monitor locks are reentrant on
                // one thread, so this does not deadlock.
                lock (_propertyLock)
                {
                    // Example: "A.B.IFoo" splits into A, B and IFoo, so it matches any type named
                    // IFoo, whatever its namespace. A null ContractName or contract throws here
                    // and is caught below.
                    return (ContractName.Split('.').LastOrDefault() == contract.Name);
                }
            }
            catch (Exception e)
            {
                Helpers.Logger.LogException(e, 0, (int)WIN911Exception.GeneralLogException, "An error occurred when evaluating service contract names.");

                return false;
            }
        }
    }

    [Serializable]
    public class ServiceInformationEditCollection : Win911ChildObjectListBase<ServiceInformationEditCollection, ServiceInformationEdit> { }
}
