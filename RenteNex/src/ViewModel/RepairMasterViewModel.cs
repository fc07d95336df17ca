/*
 * Lists repairs for the master window and acts on the selected one. FetchItems builds the query in
 * stages: it limits non-admin users to repairs they are assigned to, adds the active filter's
 * criteria, drops simulation records and sorts. Setting RepairCriteria, which the filter dialog
 * does through its FilterChanged event, runs the query again. Print is enabled only while a repair
 * is selected and writes a PDF report for it.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Input;
using System.Linq;
using System.Reflection;
using System.Text;

using RenteNex.Model;
using WPFLib.MVVM;
using RenteNex.View;
using WPFLib.Utils;
using AccountingLib;
using EFLib.MVVM.Model;

namespace RenteNex.ViewModel
{
	/// <summary>
	/// ViewModel okna listy obiektów typu Repair
	/// </summary>
	public class RepairMasterViewModel : EFLib.MVVM.ViewModel.EntityMasterDetailViewModel<Repair, RepairWindowViewModel, RepairWindow>
	{
		public RepairMasterViewModel(DataEntities context)
			: base(context, true)
		{
			// The first lambda is the can-execute check, so Print stays disabled until a row is
			// selected, and the report methods can rely on Selected being set.
			Print = new RelayCommand(o => IsSelected, o => genReportPDF());
			Filter = new RelayCommand(o => showFilterDialog());
		}

		public ICommand Print { get; set; }
		public ICommand Filter { get; set; }

		private RepairFilter activeFilter = null;
		/// <summary>
		/// Every assignment, including setting the same or a null filter, re-queries the list.
		/// </summary>
		public RepairFilter RepairCriteria
		{
			get { return activeFilter; }
			set
			{
				activeFilter = value;
				FetchItems();
			}
		}

		protected override void FetchItems()
		{
			// pobranie wszystkich obiektów z bazy
			IQueryable<Repair> results = null;

			// A missing current user is treated like an admin and sees every repair; other users
			// see only repairs that list their UserId among RepairUsers.
			if (Configuration.Instance.CurrentUser == null || Configuration.Instance.CurrentUser.IsAdmin)
				results = Repository.GetAll();
			else
				results =Repository.GetAll().Where(x => x.RepairUsers.Select(y => y.UserId).Contains(Configuration.Instance.CurrentUser.UserId));
			// jeżeli dostępny jest obiekt filtra, dodanie kryteriów do Linq to SQL
			if (RepairCriteria != null)
				results = results.Where(RepairCriteria.CreateQuery()).AsQueryable();

			// wybranie tylko tych, które nie są obiektami symulacji (obiektami tymczasowymi)
			results = results.Where(x => !x.IsSimulation);
			// sortowanie wyników malejąco wg. daty przyjęcia
			Items = new EntityObservableCollection<Repair>(results
								.OrderByDescending(x => x.Received == null)
								.ThenByDescending(x => x.Received), Context);
		}

		/// <summary>
		/// Builds an HTML report from the template embedded in the assembly and saves it as
		/// Raporty\&lt;vehicle number&gt;.html under the current working directory, then opens it.
		/// Each run overwrites the previous file for that vehicle.
		/// </summary>
		private void genReport()
		{
			
			string filename = string.Format("{0}\\Raporty\\{1}.html", Directory.GetCurrentDirectory(), Selected.Vehicle.Number);

			byte[] res = Utility.GetStreamResource("RenteNex.repair_template.html", GetType().Assembly);
			string template = Encoding.UTF8.GetString(res);
			
			ReportGenerator report = new ReportGenerator();
			report.Template = template;
			report.GenRepairReport(Selected);
			report.Save(filename);

			Process.Start(filename);
			
		}

		private void genReportPDF()
		{
			// Ścieżka dla raportów
			string outputFile = string.Format(@"{0}\Raporty\{1}_{2}.pdf", AppDomain.CurrentDomain.BaseDirectory, Selected.Vehicle.Number, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
			string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repair_template.pdf");

			if (!Directory.Exists(Path.GetDirectoryName(outputFile)))
				Directory.CreateDirectory(Path.GetDirectoryName(outputFile));

			ReportGenerator report = new ReportGenerator { Template = templatePath };
			// The file is opened only when the generator reports success.
			if (report.GenRepairReportPDF(Selected, outputFile))
				Process.Start(outputFile);
		}
		private void showFilterDialog()
		{
			FindRepairWindow win = new FindRepairWindow();
			// The dialog starts from the current criteria, which may be null.
			FindWindowViewModel<RepairFilter> vm = new FindWindowViewModel<RepairFilter>(RepairCriteria);
			win.DataContext = vm;
			vm.DialogResult = Ext.DialogResultDelegate(win);
			win.Owner = Utility.GetActiveWindow();
			vm.FilterChanged += vm_FilterChanged;
			win.ShowDialog();
		}

		private void vm_FilterChanged(object sender, FilterEventArgs<RepairFilter> e)
		{
			RepairCriteria = e.Criteria;
		}
	}
}
