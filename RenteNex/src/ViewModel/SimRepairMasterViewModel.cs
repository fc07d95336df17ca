/*
 * Lists simulated repairs and lets the user filter, print and promote them. FetchItems takes
 * repairs from the repository, restricted to the current user's own unless that user is an admin
 * or none is set. It then narrows them by the active RepairFilter and to simulations only. Setting
 * RepairCriteria, which the filter dialog does through its FilterChanged event, refetches at once.
 * MoveSimulation turns the selected simulation into a regular repair, so it drops off this list,
 * and switches the main window to the repairs tab.
 */
using System;
using System.Linq;
using System.Text;
using RenteNex.Model;
using System.Windows.Input;
using WPFLib.MVVM;
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using System.Data.Entity;
using System.Windows;
using EFLib.MVVM.Model;
using System.Diagnostics;
using System.IO;
using WPFLib.Utils;
using RenteNex.View;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Linq.Expressions;

namespace RenteNex.ViewModel
{
    public class SimRepairMasterViewModel : EntityMasterDetailViewModel<Repair, RepairWindowViewModel, SimRepairWindow>
    {
        private RepairFilter activeFilter;

        public SimRepairMasterViewModel(DataEntities context)
            : base(context, true)
        {
            // Print and MoveSimulation act on Selected, so they are enabled only while an item is
            // selected; Filter is always available.
            Print = new RelayCommand(o => IsSelected, o => genReportPDF());
            Filter = new RelayCommand(o => showFilterDialog());
            MoveSimulation = new RelayCommand(o => IsSelected, o => moveSimulation());
        }

        public ICommand Print { get; set; }
        public ICommand Filter { get; set; }
        public ICommand MoveSimulation { get; set; }

        public RepairFilter RepairCriteria
        {
            get
            {
                return activeFilter;
            }
            set
            {
                activeFilter = value;
                // Every assignment reloads the list, including null, which removes the filter.
                FetchItems();
            }
        }
        public MainWindowViewModel MainVM { get; set; }
        protected override void OnCreatedDialog(CRUD crud)
        {
            // Runs for a newly created dialog entity and marks it as a simulation, so FetchItems
            // will list it.
            EntityDialogVM.Entity.IsSimulation = true;
            EntityDialogVM.Entity.Received = null;
            
            EntityDialogVM.Entity.SimulationDate = DateTime.Now;
        }

        protected override void FetchItems()
        {
            IQueryable<Repair> rep = null;
            // With no logged-in user, or with an admin, every repair is visible; otherwise only
            // repairs whose RepairUsers include the current user's id.
            if (Configuration.Instance.CurrentUser == null || Configuration.Instance.CurrentUser.IsAdmin)
                rep = Repository.GetAll();
            else
                rep = Repository.GetAll().Where(x => x.RepairUsers.Select(y => y.UserId).Contains(Configuration.Instance.CurrentUser.UserId));
            // The compiled predicate binds to Enumerable.Where, so from here on the filter, the
            // IsSimulation test and the sort run in memory over the rows already fetched;
            // AsQueryable only rewraps them.
            if(RepairCriteria != null)
                rep = rep.Where(RepairCriteria.CreateQuery()).AsQueryable();
            // Newest first by SimulationDate, since OnCreatedDialog leaves Received null for
            // simulations.
            Items = new EntityObservableCollection<Repair>(rep.Where(x => x.IsSimulation).OrderByDescending(x => x.SimulationDate), Context);
        }
        

        /// <summary>
        /// Builds an HTML report for the selected repair from the embedded template and opens it.
        /// The file is written to Raporty under the process's current directory and named after the
        /// vehicle's number.
        /// </summary>
        private void genReport()
        {
            string outFile = String.Format("{0}\\Raporty\\{1}.html", Directory.GetCurrentDirectory(), Selected.Vehicle.Number);
            byte[] tmpl = Utility.GetStreamResource("RenteNex.repair_template.html", GetType().Assembly);
            string templateString = Encoding.UTF8.GetString(tmpl);
            ReportGenerator generator =
                new ReportGenerator
                {
                    Template = templateString
                };
            generator.GenRepairReport(Selected);

            generator.Save(outFile);
            Process.Start(outFile);
        }

        private void genReportPDF()
        {
            // Named by vehicle number plus a timestamp to the second, so vehicle XY1 gives
            // XY1_yyyyMMdd_HHmmss.pdf and repeated prints don't overwrite each other. The Raporty
            // folder under the application base directory is created if it is missing.
            string outFile = String.Format("{0}\\Raporty\\{1}_{2}.pdf", AppDomain.CurrentDomain.BaseDirectory, Selected.Vehicle.Number, DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            string templateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "repair_template.pdf");
            string dirName = Path.GetDirectoryName(outFile);
            if (!Directory.Exists(dirName))
                Directory.CreateDirectory(dirName);
            ReportGenerator generator = new ReportGenerator
            {
                Template = templateFile
            };
            // The PDF is opened with the shell's default viewer only when the generator reports
            // success.
            if (generator.GenRepairReportPDF(Selected, outFile))
            {
                Process process = new Process();
                process.StartInfo = new ProcessStartInfo(outFile);
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = true;
                process.Start();
            }
        }
        private void moveSimulation()
        {
            // Clearing the flag and saving makes this a regular repair. The refetch then runs
            // against a reloaded context, and the repair no longer passes the IsSimulation test.
            Selected.IsSimulation = false;
            Context.SaveChanges();
            ReloadContext();
            FetchItems();
            // MainVM must be set before this runs or this line throws.
            MainVM.SelectedTabIndex = MainWindowViewModel.RepairIndex;
        }

        private void showFilterDialog()
        {
            FindRepairWindow window = new FindRepairWindow();
            // The dialog edits a copy of the active criteria, so changes take effect only when
            // Filter or Clear raises FilterChanged. DialogResult is wired before ShowDialog
            // because both commands close through it.
            FindWindowViewModel<RepairFilter> vm = new FindWindowViewModel<RepairFilter>(RepairCriteria);
            window.DataContext = vm;
            vm.DialogResult = window.DialogResultDelegate();
            window.Owner = Utility.GetActiveWindow();
            vm.FilterChanged += new FilterChanged<RepairFilter>(vm_FilterChanged);
            window.ShowDialog();
        }

        private void vm_FilterChanged(object sender, FilterEventArgs<RepairFilter> e)
        {
            // Assigning through the property refetches the list; after Clear, e.Criteria is null
            // and the filter is dropped.
            RepairCriteria = e.Criteria;
        }
    }
}
