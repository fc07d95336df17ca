/*
 * Exercises the generic data-access and view-model helpers: the entity repository, the observable
 * collections that push adds and removes into a context, property-path sorting and lookup, entity
 * keys, and the master view model's selection notices. Each database test calls
 * TestDatabase.Create first, seeds rows through TestDatabase.Add, and then reads the results back
 * through a separate context. That way the assertions see what reached the store rather than what
 * one context has cached. The collection, sorting and path tests need no database and build their
 * data in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using EFLib.Utils;
using RenteNex.Model;
using Xunit;

namespace RenteNex.Tests
{
    public class EFLibTests
    {
        /// <summary>
        /// Seeds one client and returns it; callers read ClientId straight away, so the returned
        /// object is expected to carry the key assigned on save.
        /// </summary>
        private static Client client(string name)
        {
            return TestDatabase.Add(new Client { Name = name, City = "Kraków" });
        }

        /// <summary>
        /// Each step uses its own context, so the update has to work on an entity that no context
        /// is tracking.
        /// </summary>
        [Fact]
        public void RepositoryAddsUpdatesDetachedRemovesAndQueries()
        {
            TestDatabase.Create();
            int id;
            using (var repository = new EntityRepository<Client>(TestDatabase.Context()))
            {
                var added = new Client { Name = "Nowak" };
                // A key of 0 makes AddOrUpdate insert; the key exists only after SaveChanges,
                // which is why id is read afterwards.
                repository.AddOrUpdate(added, 0);
                repository.SaveChanges();
                id = added.ClientId;
            }
            using (var repository = new EntityRepository<Client>(TestDatabase.Context()))
            {
                // A fresh, untracked instance with an existing key must become an update of that
                // row, not a second insert.
                repository.AddOrUpdate(new Client { ClientId = id, Name = "Nowak SA" }, id);
                repository.SaveChanges();
            }
            using (var repository = new EntityRepository<Client>(TestDatabase.Context()))
            {
                // A third context shows that the rename was saved, not merely cached.
                Assert.Equal("Nowak SA", repository.GetById(id).Name);
                Assert.Single(repository.Query(x => x.Name == "Nowak SA"));
                repository.Remove(repository.GetById(id));
                repository.SaveChanges();
                // Removing the only row leaves GetAll empty.
                Assert.Empty(repository.GetAll());
            }
        }

        /// <summary>
        /// Three pending changes of different kinds are made in one context before RollBack, so
        /// each kind can be checked on its own afterwards.
        /// </summary>
        [Fact]
        public void RollBackUndoesAddedModifiedAndDeletedEntities()
        {
            TestDatabase.Create();
            int kept = client("Kowalski").ClientId, gone = client("Wiśniewski").ClientId;
            var context = TestDatabase.Context();
            var repository = new EntityRepository<Client>(context);
            var added = new Client { Name = "Nowy" };
            repository.Add(added);
            repository.GetById(kept).Name = "Zmieniony";
            repository.Remove(repository.GetById(gone));

            // RollBack is expected to detach the added client, restore the stored name and return
            // the removed client to Unchanged.
            repository.RollBack();

            Assert.Equal(EntityState.Detached, context.Entry(added).State);
            Assert.Equal("Kowalski", repository.GetById(kept).Name);
            Assert.Equal(EntityState.Unchanged, context.Entry(repository.GetById(gone)).State);
            // Zero rows written shows that no change is left pending.
            Assert.Equal(0, repository.SaveChanges());
        }

        [Fact]
        public void EntityCollectionRemovesTheItemItHoldsFromTheContext()
        {
            TestDatabase.Create();
            client("Adamski");
            client("Borowski");
            client("Cieślak");
            var context = TestDatabase.Context();
            // Loading every client fills Local, which the filtered view below enumerates.
            context.Set<Client>().ToList();
            // The view skips Adamski and orders by name descending, so it holds Cieślak, then
            // Borowski.
            var filtered = new EntityObservableCollection<Client>(context.Set<Client>().Local.Where(x => x.Name != "Adamski").OrderByDescending(x => x.Name), context);

            // Index 0 is Cieślak; after the add and the save the store holds Adamski, Borowski and
            // Dudek, as checked below.
            filtered.RemoveAt(0);
            filtered.Add(new Client { Name = "Dudek" });
            context.SaveChanges();

            using (var check = TestDatabase.Context())
                Assert.Equal(new[] { "Adamski", "Borowski", "Dudek" }, check.Set<Client>().Select(x => x.Name).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void EntityCollectionClearRemovesEveryItemFromTheContext()
        {
            TestDatabase.Create();
            client("Adamski");
            var context = TestDatabase.Context();
            // Wrapping the set itself puts the seeded row into the collection, and Add also puts
            // the unsaved Borowski there.
            var items = new EntityObservableCollection<Client>(context.Set<Client>(), context);
            items.Add(new Client { Name = "Borowski" });

            // Clear has to delete the stored row and drop the pending insert, so nothing is left
            // after the save.
            items.Clear();
            context.SaveChanges();

            using (var check = TestDatabase.Context())
                Assert.Empty(check.Set<Client>());
        }

        [Fact]
        public void NestedCollectionRepeatsInsertsAndRemovesOnTheWrappedCollection()
        {
            var wrapped = new List<string> { "a", "b" };
            // Changes made to the nested collection are expected to reach the wrapped list: a, b
            // plus c, then without index 0, gives b, c.
            var nested = new NestedObservableCollection<string>(wrapped);
            nested.Add("c");
            nested.RemoveAt(0);
            Assert.Equal(new[] { "b", "c" }, wrapped);
            Assert.Equal(wrapped, nested);
        }

        [Fact]
        public void OrderByFieldSortsByAPropertyPathInBothDirections()
        {
            var vehicles = new[]
            {
                new Vehicle { Number = "K1", Client = new Client { Name = "Zawada" } },
                new Vehicle { Number = "K2", Client = new Client { Name = "Abacki" } },
                new Vehicle { Number = "K0", Client = new Client { Name = "Abacki" } },
            }.AsQueryable();

            // Both Abacki rows come first in ascending order; K2 before K0 is only their input
            // order, since Number is not sorted here. A false third flag reverses this to K1, K2,
            // K0.
            Assert.Equal(new[] { "K2", "K0", "K1" }, vehicles.OrderByField("Client.Name", true, true).Select(x => x.Number));
            Assert.Equal(new[] { "K1", "K2", "K0" }, vehicles.OrderByField("Client.Name", true, false).Select(x => x.Number));
            // If the second call started a new ordering, Number descending would give K2, K1, K0.
            // The expected K2, K0, K1 keeps Client.Name first, so a false second flag adds a
            // secondary key.
            Assert.Equal(new[] { "K2", "K0", "K1" },
                vehicles.OrderByField("Client.Name", true, true).OrderByField("Number", false, false).Select(x => x.Number));
        }

        [Fact]
        public void NestedPropertyLookupsFollowADottedPath()
        {
            var vehicle = new Vehicle { Client = new Client { Name = "Abacki" } };
            object value;
            // The lookup returns the last property on the path and puts that property's value in
            // the out parameter.
            Assert.Equal("Name", Ext.GetNestedProperty(vehicle, "Client.Name", out value).Name);
            Assert.Equal("Abacki", value);
            // An unknown segment anywhere on the path yields null rather than an exception.
            Assert.Null(Ext.GetNestedProperty(vehicle, "Owner.Name", out value));
            Assert.Equal(typeof(string), Ext.GetNestedPropertyInfo(typeof(Repair), "Vehicle.Client.Name").PropertyType);
            Assert.Null(Ext.GetNestedPropertyInfo(typeof(Repair), "Vehicle.Owner"));
            var p = System.Linq.Expressions.Expression.Parameter(typeof(Repair), "p");
            // The built expression chains one member access per segment, starting from the given
            // parameter.
            Assert.Equal("p.Vehicle.Client.Name", Ext.NestedExpressionProperty(p, "Vehicle.Client.Name").ToString());
        }

        [Fact]
        public void EntityKeyIsReadFromATrackedEntityOnly()
        {
            TestDatabase.Create();
            int id = client("Adamski").ClientId;
            using (var context = TestDatabase.Context())
            {
                var tracked = context.Set<Client>().Single();
                // A tracked entity gives a key whose first value is its stored id.
                Assert.Equal(id, Utility.GetEntityKey(context, tracked).EntityKeyValues.First().Value);
                // An entity the context does not track yields no key.
                Assert.Null(Utility.GetEntityKey(context, new Client()));
            }
        }

        [Fact]
        public void MasterViewModelListsItemsAndReportsSelection()
        {
            TestDatabase.Create();
            client("Adamski");
            var master = new EntityMasterViewModel<Client>(TestDatabase.Context());
            var changed = new List<string>();
            int selections = 0;
            ((INotifyPropertyChanged)master).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            master.SelectedChanged += (s, e) => selections++;

            // Setting Selected is expected to raise Selected and then IsSelected, in that order,
            // and to fire SelectedChanged once.
            master.Selected = master.Items.Single();

            Assert.True(master.IsSelected);
            Assert.Equal(new[] { "Selected", "IsSelected" }, changed);
            Assert.Equal(1, selections);
        }
    }
}
