// Stand-in for DevExpress.Mvvm DelegateCommand / Native.IDelegateCommand (not served): an ICommand
// over an action and an optional can-execute check.
using System;
using System.Windows.Input;
using DevExpress.Mvvm.Native;

namespace DevExpress.Mvvm.Native
{
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}

namespace DevExpress.Mvvm
{
    public class DelegateCommand : IDelegateCommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;
        private readonly bool useCommandManager;

        public DelegateCommand(Action execute) : this(execute, null, null)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute) : this(execute, canExecute, null)
        {
        }

        /// <param name="useCommandManager">null or true: CanExecuteChanged also follows CommandManager.RequerySuggested.</param>
        public DelegateCommand(Action execute, Func<bool> canExecute, bool? useCommandManager)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.useCommandManager = useCommandManager ?? true;
        }

        private EventHandler canExecuteChanged;

        public event EventHandler CanExecuteChanged
        {
            add
            {
                canExecuteChanged += value;
                if (useCommandManager) CommandManager.RequerySuggested += value;
            }
            remove
            {
                canExecuteChanged -= value;
                if (useCommandManager) CommandManager.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                execute();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            canExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
