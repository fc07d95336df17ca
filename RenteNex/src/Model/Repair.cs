/*
 * A repair holding its vehicle, its receipt time, a simulation flag, and the parts, services and
 * users linked to it. Init stamps a new repair with the current time. Finish, from IFinishable,
 * recomputes its totals through CalcCost. Net and Gross use backing fields so that each assignment
 * raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EFLib.MVVM.Model;
using WPFLib.MVVM;

namespace RenteNex.Model
{
    /// <summary>
    /// A repair order or cost simulation; Net and Gross notify the dialog when CalcCost changes them.
    /// </summary>
    public class Repair : BaseNotify, IInitable, IFinishable
    {
        private decimal net;
        private decimal gross;

        public Repair()
        {
            this.RepairParts = new HashSet<RepairParts>();
            this.RepairServices = new HashSet<RepairServices>();
            this.RepairUsers = new HashSet<RepairUsers>();
        }

        public int RepairId { get; set; }

        public int VehicleId { get; set; }

        public virtual Vehicle Vehicle { get; set; }

        public DateTime? Received { get; set; }

        public bool IsSimulation { get; set; }

        public DateTime? SimulationDate { get; set; }

        public decimal Net
        {
            get { return net; }
            set { net = value; OnPropertyChanged(() => Net); }
        }

        public decimal Gross
        {
            get { return gross; }
            set { gross = value; OnPropertyChanged(() => Gross); }
        }

        public virtual ICollection<RepairParts> RepairParts { get; set; }

        public virtual ICollection<RepairServices> RepairServices { get; set; }

        public virtual ICollection<RepairUsers> RepairUsers { get; set; }

        public void Init()
        {
            this.Received = DateTime.Now;
        }

        public void Finish()
        {
            CalcCost();
        }

        /// <summary>
        /// Sums the parts and the services times their quantity; rows not yet filled in count as
        /// nothing.
        /// </summary>
        public void CalcCost()
        {
            // Each linked part counts once at its own price, whatever its stock Quantity. Rows
            // whose Part or Service is still null are dropped, because TotalNet and TotalGross
            // read from the Service.
            var parts = this.RepairParts.Where(x => x.Part != null).Select(x => x.Part).ToList();
            var services = this.RepairServices.Where(x => x.Service != null).ToList();
            // For example, one part at net 50 plus a service at net 30 with quantity 2 gives Net
            // 110; with no rows, both totals are 0.
            this.Net = parts.Sum(x => x.Net) + services.Sum(x => x.TotalNet);
            this.Gross = parts.Sum(x => x.Gross) + services.Sum(x => x.TotalGross);
        }
    }
}
