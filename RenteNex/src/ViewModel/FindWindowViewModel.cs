/*
 * Backs a modal find dialog. FindWindowViewModel<T> holds an editable criteria object, and its two
 * FilterCommand instances, bound as Filter and Clear, drive it through IFindWindow. Either command
 * raises FilterChanged with the current criteria, which is null after Clear, and then closes the
 * dialog through the DialogResult delegate, which the owner must set first. RepairFilter is one
 * such criteria type. Its CreateQuery turns the filled-in fields into a compiled predicate over
 * Repair that a listing applies to its rows.
 */
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Controls;
using RenteNex.Model;
using RenteNex.View;
using System;
using System.Windows.Input;
using WPFLib.MVVM;
using WPFLib.Utils;
using System.Linq.Expressions;
using System.Reflection;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// What a FilterCommand asks of the find dialog's view model.
    /// </summary>
    public interface IFindWindow
    {
        void ClearCriteria();
        void Execute();
        void Close();
    }
    public enum FilterAction { Assign, Clear }
    public delegate void FilterChanged<T>(object sender, FilterEventArgs<T> e);
    public class FilterCommand : ICommand
    {
        private IFindWindow model;
        private FilterAction action;
        public FilterCommand(IFindWindow model, FilterAction action)
        {
            this.model = model;
            this.action = action;
        }

        /// <summary>
        /// Forwarded to CommandManager.RequerySuggested so WPF re-queries on its own schedule;
        /// since CanExecute returns true, both buttons stay enabled.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Order matters here. Criteria are cleared before Execute so that Clear publishes null,
        /// and Execute runs before Close so subscribers receive the criteria while the dialog is
        /// still open.
        /// </summary>
        public void Execute(object parameter)
        {
            if (action == FilterAction.Clear)
                model.ClearCriteria();
            model.Execute();
            model.Close();
        }
    }
    public class FilterEventArgs<T> : EventArgs
    {
        public FilterEventArgs(T criteria) : base()
        {
            Criteria = criteria;
        }
        public T Criteria { get; set; }
    }
    public class FindWindowViewModel<T> : BaseViewModel, IDialogable, IFindWindow where T : class
    {
        public event FilterChanged<T> FilterChanged;

        public FindWindowViewModel(T criteria)
        {
            Filter = new FilterCommand(this, FilterAction.Assign);
            Clear = new FilterCommand(this, FilterAction.Clear);
            // The form edits a copy, so closing it without Filter leaves the active criteria as they
            // were. A null criteria becomes an empty object so the form always has something to bind to.
            Criteria = criteria == null ? null : (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(criteria, null);
            // MemberwiseClone is shallow. Reassigning a property on the copy leaves the original
            // alone, but a referenced object such as RepairFilter.Vehicle is the same instance in
            // both. CreateInstance needs T to have a public parameterless constructor.
            if(Criteria == null)
                Criteria = (T)Activator.CreateInstance(typeof(T));
        }
        public FilterCommand Filter { get; private set; }
        public FilterCommand Clear { get; private set; }
        public T Criteria { get; set; }
        void Filter_FilterChanged(object sender, FilterEventArgs<T> e)
        {
            if (FilterChanged != null)
                FilterChanged(this, e);
        }
        public Action<bool?> DialogResult { get; set; }

        public void ClearCriteria()
        {
            // Sets the criteria to null rather than emptying each field, so the FilterChanged that
            // follows carries null, which a listing can read as no filter.
            Criteria = default(T);
        }
        public void Close()
        {
            // Throws if DialogResult was never assigned; passing true closes the dialog as
            // accepted.
            DialogResult(true);
        }

        public void Execute()
        {
            if (FilterChanged != null)
            {
                FilterChanged(this, new FilterEventArgs<T>(Criteria));
            }
        }
    }
    public class RepairFilter
    {
        public string Identifier { get; set; }
        public string Client { get; set; }
        public string VIN { get; set; }
        public string Registration { get; set; }
        public decimal? FromNet { get; set; }
        public decimal? ToNet { get; set; }
        public decimal? FromGross { get; set; }
        public decimal? ToGross { get; set; }
        public Vehicle Vehicle { get; set; }
        /// <summary>
        /// Each filled-in field adds one condition joined with And, so an empty filter adds none.
        /// Text fields match a case-insensitive substring; for example, Registration "ab1" matches
        /// number "XAB123". The From/To pairs are inclusive bounds. The lambdas read the properties
        /// through this when the delegate runs, not when CreateQuery is called.
        /// </summary>
        public Func<Repair, bool> CreateQuery()
        {
            Expression<Func<Repair, bool>> query = PredicateBuilder.True<Repair>();
            if (!String.IsNullOrWhiteSpace(Client))
                query = query.And(f => f.Vehicle.Client.Name.IndexOf(Client, StringComparison.InvariantCultureIgnoreCase) >= 0);
            if (!String.IsNullOrWhiteSpace(Identifier))
                query = query.And(f => f.Vehicle.Client.Identifier != null && f.Vehicle.Client.Identifier.IndexOf(Identifier, StringComparison.InvariantCultureIgnoreCase) >= 0);
            if (!String.IsNullOrWhiteSpace(VIN))
                query = query.And(f => f.Vehicle.VIN != null && f.Vehicle.VIN.IndexOf(VIN, StringComparison.InvariantCultureIgnoreCase) >= 0);
            if (!String.IsNullOrWhiteSpace(Registration))
                query = query.And(f => f.Vehicle.Number.IndexOf(Registration, StringComparison.InvariantCultureIgnoreCase) >= 0);
            if (FromNet.HasValue)
                query = query.And(f => f.Net >= FromNet);
            if (ToNet.HasValue)
                query = query.And(f => f.Net <= ToNet);
            if (FromGross.HasValue)
                query = query.And(f => f.Gross >= FromGross);
            if (ToGross.HasValue)
                query = query.And(f => f.Gross <= ToGross);
            if (Vehicle != null)
                query = query.And(f => f.VehicleId == Vehicle.VehicleId);
            // Compiling yields a plain delegate, so a caller that filters an IQueryable with it
            // runs the test in memory rather than in the database.
            return query.Compile();
        }
    }
}
