// Replaces the maker's GeneralWinUtils library for this project: RelayCommand, as SheetSelectionWindow uses it.
namespace GeneralWinUtils.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// An ICommand made of an action to execute and a predicate that says whether it can.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Predicate<object> canExecute;

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// WPF asks CanExecute again whenever its CommandManager suggests a requery.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
