using System;
using System.Globalization;
using System.IO;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.Enumerations;
using TELTATRA.BusinessCore.Extensions;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.Interfaces;
using TELTATRA.BusinessCore.DataAccess.Interfaces;

namespace TELTATRA.BusinessCore.DataAccess
{
	public abstract class DalFactoryBase<TData> : IDalFactory where TData : DalFactoryBase<TData>
	{
		#region Declarations

		private static readonly string _typeMask = typeof(TData).FullName.Replace("DalFactory", "{0}.{1}Dal") + ", " +
												   Path.GetFileNameWithoutExtension(typeof(TData).Module.Name);

		#endregion

		#region Actual Get Dal Methods

		public IEditDal<T> GetEditDal<T>() where T : Win911BusinessBase<T>
		{
			return CreateDal<T>() as IEditDal<T>;
		}

		public IViewDal<T> GetViewDal<T>() where T : Win911ReadOnlyBase<T>
		{
			return CreateDal<T>() as IViewDal<T>;
		}

		public IListDal<TCollection, TObject> GetListDal<TCollection, TObject>()
			where TCollection : class, IWin911BusinessObjectCollection
			where TObject : IWin911BusinessObject
		{
			return CreateDal<TCollection>() as IListDal<TCollection, TObject>;
		}

		public IChildListDal<TCollection, TObject> GetChildListDal<TCollection, TObject>()
			where TCollection : class, IWin911BusinessObjectCollection
			where TObject : IWin911BusinessObject
		{
			object createdDal = CreateDal<TCollection>();

			if (null == createdDal) // nothing created, nothing to see here...move along
				return null;

			var dalAsInterface = createdDal as IChildListDal<TCollection, TObject>;
			if (null != dalAsInterface) // created dal can be cast as the interface properly
				return dalAsInterface;

			Logger.Log(LogType.Error,
				0,
				(int)LogEvent.GENERALMESSAGE,
				string.Format("Created DAL {0} can not be converted to {1}, verify it inherits from correct base class", createdDal.GetType(), typeof(IChildListDal<TCollection, TObject>)));

			return null; // creation failed, give up
		}

		public bool TryGetListDalByName(string collectionTypeName, out IListDal dal)
		{
			try
			{
				dal = CreateDal(collectionTypeName) as IListDal;
			}
			catch
			{
				dal = null;
			}

			return null != dal;
		}

		#endregion

		#region Common Activation Methods

		public object CreateDal<TNew>()
			where TNew : class
		{
			// Build a candidate name to be used in the activation step, as well as in error logging if activation fails
			return CreateDal(typeof(TNew).Name);
		}

		private object CreateDal(string typeName)
		{
			object rValue = null;
			string typeToCreate = string.Empty;
			Type typeToResolve = null;

			try
			{
				typeToCreate = GetQualifiedDalName(typeName);
				typeToResolve = Type.GetType(typeToCreate);

				if (typeToResolve != null)
				{
					rValue = Activator.CreateInstance(typeToResolve, true);
				}
				else
				{
					Logger.Log(LogType.Error,
						0,
						(int)LogEvent.GENERALMESSAGE,
						"Failed to create Data Access Layer for business object named [" + typeToCreate +
						"] - DAL type was null.");
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex,
					0,
					(int)WIN911Exception.GeneralLogException,
					"Failed to create Data Access Layer for business object named [{0}] with DAL type [{1}] - error: ", typeToCreate,
					(null == typeToResolve) ? "null" : typeToResolve.ToString());
			}

			return rValue;
		}

		private static string GetQualifiedDalName(string typeName)
		{
			// Attempt to clean up or normalize the given typeName
			string normalizedName = typeName.Remove("Edit", "View", "Collection");

			// The normal pattern for type naming conventions is <Name>Dal, since we desire the fully 
			// qualified names for the DAL we strip off the last name and replace it with another name component
			// <Name>.<Name>Dal. After that operation we then append on the name of the assembly containing the type.
			normalizedName = string.Format(CultureInfo.InvariantCulture, _typeMask, normalizedName, typeName);

			return normalizedName;
		}

		#endregion
	}
}
