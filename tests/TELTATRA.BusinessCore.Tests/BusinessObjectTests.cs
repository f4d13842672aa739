/*
 * Drives an editable business object and its list through create, save, fetch, update and delete,
 * using an in-memory data layer in place of a database. The static constructor puts DalFactory's
 * assembly-qualified name into the configuration that DalFactoryFactory reads. Saves then reach
 * WidgetEditDal, and list searches reach WidgetEditCollectionDal. Both data classes read and write
 * the static DalFactory.Rows dictionary. That dictionary is shared by every test in the process
 * and never cleared, so each test uses fresh Guids and checks rows only by its own ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Csla;
using Microsoft.Extensions.Configuration;
using TELTATRA.BusinessCore.Business;
using TELTATRA.BusinessCore.BusinessRules;
using TELTATRA.BusinessCore.DataAccess;
using TELTATRA.BusinessCore.DataAccess.Interfaces;
using TELTATRA.BusinessCore.Helpers;
using TELTATRA.BusinessCore.SearchCriteria;
using TELTATRA.BusinessCore.Tests.Widget;
using Xunit;

namespace TELTATRA.BusinessCore.Tests
{
    /// <summary>
    /// Root object with three rules: Name required, Phone must be a valid number and Delay must
    /// exceed zero.
    /// </summary>
    [Serializable]
    public class WidgetEdit : Win911BusinessBase<WidgetEdit>
    {
        public static PropertyInfo<string> NameProperty { get; } = RegisterProperty<string>(c => c.Name);
        public string Name { get => GetProperty(NameProperty); set => SetProperty(NameProperty, value); }

        public static PropertyInfo<string> PhoneProperty { get; } = RegisterProperty<string>(c => c.Phone);
        public string Phone { get => GetProperty(PhoneProperty); set => SetProperty(PhoneProperty, value); }

        public static PropertyInfo<int> HighProperty { get; } = RegisterProperty<int>(c => c.High);
        public int High { get => GetProperty(HighProperty); set => SetProperty(HighProperty, value); }

        public static PropertyInfo<TimeSpan> DelayProperty { get; } = RegisterProperty<TimeSpan>(c => c.Delay);
        public TimeSpan Delay { get => GetProperty(DelayProperty); set => SetProperty(DelayProperty, value); }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new RequiredEx(NameProperty, "Name is required"));
            BusinessRules.AddRule(new IsValidPhoneNumber(PhoneProperty, "Phone"));
            BusinessRules.AddRule(new GreaterThanZeroTimespan(DelayProperty, "Delay"));
        }
    }

    [Serializable]
    public class WidgetEditCollection : Win911BusinessListBase<WidgetEditCollection, WidgetEdit>
    {
    }

    /// <summary>The data layer the tests supply in place of the server's: DalFactoryBase finds Widget.WidgetEditDal by name.</summary>
    public class DalFactory : DalFactoryBase<DalFactory>
    {
        /// <summary>
        /// Keyed by object Id; writing an Id that is already present replaces its row.
        /// </summary>
        public static readonly Dictionary<Guid, Row> Rows = new Dictionary<Guid, Row>();

        public class Row
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Phone { get; set; }
            public int High { get; set; }
            public TimeSpan Delay { get; set; }
            /// <summary>
            /// Stored as the object's Version plus one, so each insert or update raises it.
            /// </summary>
            public int Version { get; set; }
        }
    }

    public class BusinessObjectTests
    {
        static BusinessObjectTests()
        {
            // BusinessRuleTests assigns the same static with the same value, so the order in which
            // the two classes start does not matter.
            DalFactoryFactory.AppSettings = new AppSettings(new ConfigurationBuilder().AddInMemoryCollection(
                new Dictionary<string, string> { [DalFactoryFactory.DalFactoryTypeKey] = typeof(DalFactory).AssemblyQualifiedName }).Build(), null);
        }

        private static async Task<WidgetEdit> NewValidWidget(string name)
        {
            // CreateAsync wraps its result; ValidResult is the new object, which already carries a
            // non-empty Id.
            var widget = (await WidgetEdit.CreateAsync()).ValidResult;
            widget.Name = name;
            widget.Phone = "+1 (555) 010-4477";
            widget.High = 5;
            widget.Delay = TimeSpan.FromSeconds(1);
            // Rules are checked again after all setters, so the object is valid before SaveAsync.
            // BusinessRuleTests expects this phone number to pass IsValidPhoneNumber.
            widget.CheckRules();
            return widget;
        }

        [Fact]
        public async Task WidgetIsCreatedSavedFetchedUpdatedAndDeleted()
        {
            var widget = await NewValidWidget("first");
            Assert.True(widget.IsNew);
            Assert.NotEqual(Guid.Empty, widget.Id);

            // SaveAsync returns a new instance, so the variable is replaced. A new object goes
            // through WidgetEditDal.Insert.
            widget = await widget.SaveAsync();
            Assert.Equal("first", DalFactory.Rows[widget.Id].Name);

            var fetched = (await WidgetEdit.FetchAsync(widget.Id)).ValidResult;
            Assert.False(fetched.IsNew);
            Assert.Equal("first", fetched.Name);
            Assert.Equal(5, fetched.High);

            fetched.Name = "renamed";
            // This save is an update, and Update delegates to Insert, which overwrites the
            // existing row.
            await fetched.SaveAsync();
            Assert.Equal("renamed", DalFactory.Rows[widget.Id].Name);

            // Deletion passes the Id as criteria, and WidgetEditDal.Delete removes each id it
            // finds there.
            await fetched.DeleteAsync();
            Assert.False(DalFactory.Rows.ContainsKey(widget.Id));
        }

        [Fact]
        public async Task ListIsFetchedFromTheDataLayerAndDeletesItsItems()
        {
            var a = await (await NewValidWidget("list a")).SaveAsync();
            var b = await (await NewValidWidget("list b")).SaveAsync();

            // The Guid array arrives in the criteria as one IEnumerable<Guid> value, which the
            // list data class flattens into ids. Names are sorted because dictionary order is not
            // relied on.
            var list = (await WidgetEditCollection.SearchAsync(new[] { a.Id, b.Id })).ValidResult;
            Assert.Equal(new[] { "list a", "list b" }, list.Select(w => w.Name).OrderBy(n => n).ToArray());

            // an item that fails to save is reported once the others are saved
            list.Single(w => w.Name == "list a").Name = "";
            list.Single(w => w.Name == "list b").Name = "list b saved";
            // Name "" breaks RequiredEx, so only the other item can be saved.
            await Assert.ThrowsAsync<AggregateException>(() => list.SaveAllAsync());
            Assert.Equal("list b saved", DalFactory.Rows[b.Id].Name);

            // MobileList<Guid> is a list of Guid, so the delete sees both ids as one enumerable
            // value.
            await DataPortal.DeleteAsync<WidgetEditCollection>(new Csla.Core.MobileList<Guid> { a.Id, b.Id });
            Assert.False(DalFactory.Rows.ContainsKey(a.Id) || DalFactory.Rows.ContainsKey(b.Id));

            // the data layer here searches by ids only, so a search by date fails there and is reported
            Assert.False((await WidgetEditCollection.SearchAsync(DateTime.Today)).Succeeded);
        }

        [Fact]
        public async Task ReaderWithoutAColumnLoadsTheWidgetOnlyPartly()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("from reader");
            // SafeDataReader wraps a table with only a Name column. Read moves to its single row
            // before loading.
            var reader = new Csla.Data.SafeDataReader(table.CreateDataReader());
            reader.Read();
            var widget = (await WidgetEdit.CreateAsync()).ValidResult;

            // Loading is expected to return false yet still set Name, listing the missing
            // properties such as Phone in skipped.
            Assert.False(BusinessHelper.TryLoadFromDataReader(widget, reader, out var skipped));
            Assert.Equal("from reader", widget.Name);
            Assert.Contains(skipped.Keys, p => p.Name == nameof(WidgetEdit.Phone));
        }

        [Fact]
        public async Task MissingObjectIsNotFetched()
        {
            // For an unknown id, Fetch returns null. The result is still a valid object, but its
            // Id stays empty rather than the call failing.
            Assert.Equal(Guid.Empty, (await WidgetEdit.FetchAsync(Guid.NewGuid())).ValidResult.Id);
        }
    }
}

namespace TELTATRA.BusinessCore.Tests.Widget
{
    public class WidgetEditDal : IEditDal<WidgetEdit>, IFetchDal
    {
        /// <summary>
        /// Each criteria value is either a Guid sequence or a single Guid. For example, a value of
        /// {a, b} yields a and b, and a lone Guid g yields g. Any other value, such as a DateTime,
        /// makes the (Guid) cast throw, which is how a search by date fails here.
        /// </summary>
        private static IEnumerable<Guid> Ids(SearchCriteriaBase criteria) =>
            criteria.Criteria.SelectMany(c => c.Value).SelectMany(v => v is IEnumerable<Guid> ids ? ids : new[] { (Guid)v });

        private static DalFactory.Row ToRow(WidgetEdit item) =>
            new DalFactory.Row { Id = item.Id, Name = item.Name, Phone = item.Phone, High = item.High, Delay = item.Delay, Version = item.Version + 1 };

        /// <summary>
        /// Indexer assignment makes Insert an upsert, which is what lets Update reuse it.
        /// </summary>
        public ValueTask Insert(WidgetEdit item) { DalFactory.Rows[item.Id] = ToRow(item); return default; }
        public ValueTask Insert(IEnumerable<WidgetEdit> items) { foreach (var i in items) Insert(i); return default; }
        public ValueTask Update(WidgetEdit item) => Insert(item);
        public ValueTask Update(IEnumerable<WidgetEdit> items) => Insert(items);

        public ValueTask Delete(SearchCriteriaBase criteria)
        {
            // Removing an id that has no row does nothing.
            foreach (var id in Ids(criteria).ToList()) DalFactory.Rows.Remove(id);
            return default;
        }

        /// <summary>
        /// Returns the row of the first id, or null when that id has no row or no id was given.
        /// </summary>
        public ValueTask<object> Fetch(SearchCriteriaBase criteria) =>
            new ValueTask<object>(Ids(criteria).Select(id => DalFactory.Rows.TryGetValue(id, out var row) ? row : null).FirstOrDefault());
    }

    public class WidgetEditCollectionDal : IListDal<WidgetEditCollection, WidgetEdit>
    {
        public ValueTask<object> Search(SearchCriteriaBase criteria)
        {
            var ids = criteria.Criteria.SelectMany(c => c.Value).SelectMany(v => v is IEnumerable<Guid> list ? list : new[] { (Guid)v }).ToList();
            // No ids means all rows; ids {a, b} means only the rows with those Ids.
            return new ValueTask<object>(DalFactory.Rows.Values.Where(r => ids.Count == 0 || ids.Contains(r.Id)).Cast<object>().ToArray());
        }

        public ValueTask<object> Fetch(PagedCriteria criteria) =>
            new ValueTask<object>(DalFactory.Rows.Values.Skip(criteria.Page * criteria.PageSize).Take(criteria.PageSize).Cast<object>().ToArray());
    }
}
