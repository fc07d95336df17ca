/*
 * Backs the dialog that edits a single repair. It holds the pick lists of users, vehicles, parts
 * and services and the editable part and service rows bound to the entity. The constructor ticks
 * the mechanics already assigned. Before saving, OnPreSaveDialog replaces the RepairUsers rows
 * with the ticked users. The Create commands open child dialogs, each on its own DataEntities
 * context. When one of them saves, the matching pick list is fetched again so the new item can be
 * chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using RenteNex.Model;
using WPFLib.MVVM;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.View;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
	/// <summary>
	/// ViewModel okna edycji obiektów typu Repair
	/// </summary>
	public class RepairWindowViewModel : EntityDialogViewModel<Repair>
	{
		public RepairWindowViewModel(DataEntities context)
			: this(context, null)
		{ }

		public RepairWindowViewModel(DataEntities context, int? key)
			: base(context, key)
		{
			// Pobranie wszystkich obiektów typu User
			Users = EntityRepository<User>.GetAll(Context).OrderBy(x => x.LastName).ThenBy(x => x.FirstName).ToArray();

			//pobranie i zaznaczenie mechaników, którzy zostali przypisani do tego zlecenia
			List<RepairUsers> taken = Entity.RepairUsers.ToList();
			// First throws if an assigned UserId has no match in Users. Users holds every user, so
			// each assignment should find its row.
			taken.ForEach(x => Users.First(y => y.UserId == x.UserId).IsSelected = true);

			// Both collections wrap the entity's own navigation collections, so rows added or
			// removed here change the Repair being edited.
			RepairParts = new EntityObservableCollection<RepairParts>(Entity.RepairParts, Context);
			RepairServices = new EntityObservableCollection<RepairServices>(Entity.RepairServices, Context);

			// pobranie potrzebnych obiektów
			fetchParts();
			fetchServices();
			fetchVehicles();
			// inicjalizacja poleceń
			AddPart = new RelayCommand(o => addPart());
			DeletePart = new RelayCommand(o => delPart());
			AddService = new RelayCommand(o => addService());
			DeleteService = new RelayCommand(o => delService());
			CreatePart = new RelayCommand(o => showPartDialog());
			CreateService = new RelayCommand(o => showServiceDialog());
			CreateVehicle = new RelayCommand(o => showVehicleDialog());
		}

		//polecenia
		public ICommand AddPart { get; private set; }
		public ICommand DeletePart { get; private set; }
		public ICommand AddService { get; private set; }
		public ICommand DeleteService { get; private set; }
		public ICommand CreatePart { get; private set; }
		public ICommand CreateService { get; private set; }
		public ICommand CreateVehicle { get; private set; }

		//kolekcje widoczne w widabku jako combo box
		public User[] Users { get; set; }
		private Vehicle[] vehicles;
		public Vehicle[] Vehicles
		{
			get { return vehicles; }
			set
			{
				vehicles = value;
				OnPropertyChanged(() => Vehicles);
			}
		}
		private Part[] parts;
		public Part[] Parts
		{
			get { return parts; }
			set
			{
				parts = value;
				OnPropertyChanged(() => Parts);
			}
		}
		private Service[] services;
		public Service[] Services
		{
			get { return services; }
			set
			{
				services = value;
				OnPropertyChanged(() => Services);
			}
		}

		//kolekcje widoczne w widoku jako tabelka
		public EntityObservableCollection<RepairParts> RepairParts { get; set; }
		public EntityObservableCollection<RepairServices> RepairServices { get; set; }
		/// <summary>
		/// Walidacja obiektu
		/// </summary>
		protected override bool IsValid
		{
			// Saving needs a chosen vehicle, and every part and service row must have its item
			// picked. For example, a row added by AddPart and left blank makes IsValid false until
			// a part is selected or the row is deleted.
			get { return Entity.VehicleId != 0 && RepairServices.Where(x => x.Service == null).Count() == 0 && RepairParts.Where(x => x.Part == null).Count() == 0; }
		}

		protected override void OnPreSaveDialog()
		{
			base.OnPreSaveDialog();
			// The old assignments are first cleared from the navigation collection and removed
			// from the set. The new rows are added only after that, so an unchanged mechanic gets
			// a fresh row instead of a duplicate.
			Entity.RepairUsers.Clear();

			// The query runs when the loop enumerates it and reads the rows stored for this
			// RepairId.
			IQueryable<RepairUsers> toDelete =
				EntityRepository<RepairUsers>.GetAll(Context).Where(x => x.RepairId == Entity.RepairId);

			//musimy najpierw usunąć wszystkich dotychczasowych mechaników, którzy przypisani są do tego zlecenia
			foreach (RepairUsers item in toDelete)
			{
				Context.Set<RepairUsers>().Remove(item);
			}

            //... a następnie wstawić tych, którzy zostali zaznaczeni w widoku
			Users.Where(x => x.IsSelected).Select(x => new RepairUsers
			{
				Repair = Entity,
				UserId = x.UserId
			}).ToList().ForEach(x => Entity.RepairUsers.Add(x));
		}

		private void fetchParts()
		{
			// Only parts with quantity above zero are offered. A part saved from the child dialog
			// with zero quantity therefore still won't appear after the refresh.
			Parts = EntityRepository<Part>.GetAll(Context)
				.Where(x => x.Quantity > 0).OrderBy(x => x.Name).ToArray();
		}

		private void fetchServices()
		{
			Services = EntityRepository<Service>.GetAll(Context).OrderBy(x => x.Name).ToArray();
		}

		private void fetchVehicles()
		{
			Vehicles = EntityRepository<Vehicle>.GetAll(Context).ToArray();
		}

		private void addPart()
		{
			// The new row has no Part yet, which keeps IsValid false until the user picks one.
			RepairParts part = new RepairParts();
			part.Repair = Entity;
			RepairParts.Add(part);
		}

		private void delPart()
		{
			// The checked rows are copied to a list first, because removing items from the
			// collection while enumerating it directly would fail. The cost is recalculated
			// afterwards because the removed rows no longer count.
			List<RepairParts> toDel = RepairParts.Where(x => x.IsChecked).ToList();
			foreach (RepairParts item in toDel)
				RepairParts.Remove(item);
			Entity.CalcCost();
		}

		private void addService()
		{
			RepairServices service = new RepairServices();
			service.Repair = Entity;
			RepairServices.Add(service);
		}

		private void delService()
		{
			List<RepairServices> toDel = RepairServices.Where(x => x.IsChecked).ToList();
			foreach (RepairServices item in toDel)
				RepairServices.Remove(item);
			// Removing services changes the order's cost, so it is recalculated here as for parts.
			Entity.CalcCost();
		}

		private void showPartDialog()
		{
			PartWindow win = new PartWindow();
			// The child dialog works on a separate context, so saving the new part does not commit
			// this repair's pending edits.
			PartWindowViewModel vm = new PartWindowViewModel(new DataEntities(Configuration.Instance.ConnString));
			win.DataContext = vm;
			vm.SavedDialog += vm_SavedDialog;
			vm.DialogResult = Ext.DialogResultDelegate(win);
			win.Owner = Utility.GetActiveWindow();
			win.ShowDialog();
		}
		private void showServiceDialog()
		{
			ServiceWindow win = new ServiceWindow();
			ServiceWindowViewModel vm = new ServiceWindowViewModel(new DataEntities(Configuration.Instance.ConnString));
			win.DataContext = vm;
			vm.SavedDialog += vm_ServiceSavedDialog;
			vm.DialogResult = Ext.DialogResultDelegate(win);
			win.Owner = Utility.GetActiveWindow();
			win.ShowDialog();
		}
		private void showVehicleDialog()
		{
			VehicleWindow win = new VehicleWindow();
			VehicleWindowViewModel vm = new VehicleWindowViewModel(new DataEntities(Configuration.Instance.ConnString));
			win.DataContext = vm;
			vm.SavedDialog += vm_VehicleSavedDialog;
			vm.DialogResult = Ext.DialogResultDelegate(win);
			win.Owner = Utility.GetActiveWindow();
			win.ShowDialog();
		}

		private void vm_ServiceSavedDialog(object sender, EntityDialogEventArgs<Service> e)
		{
			// The service is re-queried so the newly saved service shows up in the pick list.
			fetchServices();
		}
		private void vm_SavedDialog(object sender, EntityDialogEventArgs<Part> e)
		{
			fetchParts();
		}

		private void vm_VehicleSavedDialog(object sender, EntityDialogEventArgs<Vehicle> e)
		{
			fetchVehicles();
		}
	}
}
