/*
 * Drives a day-view appointment scheduler in which commands receive a TimeItem slot, select its
 * appointment, and either delete it or open the base class's dialog. Adding or editing first
 * stores the slot's time on the shown day in timeSlot, which OnCreatedDialog copies into a new
 * appointment's Start. The next and previous commands move the shown day by one.
 */
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Controls;
using RenteNex.Model;
using System;
using System.Windows.Input;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{

  public class SchedulerMasterViewModel : EntityMasterDetailViewModel<Appointment, ScheduleWindowViewModel, View.SchedulerWindow>
  {
    /// <summary>
    /// Start time for a new appointment, set by addAppointment before ShowDialog is called.
    /// </summary>
    DateTime timeSlot;
    DateTime schedulerDay;
    public SchedulerMasterViewModel(DataEntities context)
      : base(context, true)
    {
      AppointmentCommand = new RelayCommand((o) => addAppointment(o));
      DeleteAppointment = new RelayCommand((o) => delAppointment(o));
      // Starts on today's date with the time part removed.
      SchedulerDay = DateTime.Now.Date;
      NextDay = new RelayCommand((o) => moveSchedulerDay(1));
      PrevDay = new RelayCommand((o) => moveSchedulerDay(-1));
    }

    public ICommand AppointmentCommand { get; private set; }
    public ICommand DeleteAppointment { get; private set; }
    public ICommand NextDay { get; private set; }
    public ICommand PrevDay { get; private set; }

    public DateTime SchedulerDay
    {
      get { return schedulerDay; }
      set
      {
        schedulerDay = value;
        OnPropertyChanged(() => SchedulerDay);
      }
    }

    protected override void OnCreatedDialog(CRUD crud)
    {
      // Only a new appointment takes the slot time, so an update keeps its stored Start.
      if (crud == CRUD.Create)
        EntityDialogVM.Entity.Start = timeSlot;
    }

    private void delAppointment(object parameter)
    {
      var item = parameter as TimeItem;
      Selected = item.Appointment;
      DeleteSelected(true);
    }

    private void addAppointment(object parameter)
    {
      var item = parameter as TimeItem;
      Selected = item.Appointment;
      // An empty slot opens a create dialog, and a filled one opens an update dialog.
      var crudType = Selected != null ? CRUD.Update : CRUD.Create;
      // Seconds are zeroed, so hour 9 and minute 30 give 09:30:00 on SchedulerDay.
      timeSlot = new DateTime(SchedulerDay.Year, SchedulerDay.Month, SchedulerDay.Day, item.Hour, item.Minute, 0);
      ShowDialog(crudType);
    }

    void moveSchedulerDay(int span)
    {
      // A span of -1 goes back one day, and AddDays crosses month and year boundaries.
      SchedulerDay = SchedulerDay.AddDays(span);
    }
  }


}
