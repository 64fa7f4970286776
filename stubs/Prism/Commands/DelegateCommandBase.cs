// Stand-in for Prism (Microsoft.Practices.Prism.Commands), which no registry serves: only the members the program calls.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// An ICommand over two delegates: one that runs the command and one that tells whether it can
    /// run. CanExecuteChanged is raised on the synchronization context the command was made on.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Func<object, Task> executeMethod;
        private readonly Func<object, bool> canExecuteMethod;
        private readonly SynchronizationContext synchronizationContext;

        protected DelegateCommandBase(Func<object, Task> executeMethod, Func<object, bool> canExecuteMethod)
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
            this.synchronizationContext = SynchronizationContext.Current;
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = this.CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (this.synchronizationContext != null && this.synchronizationContext != SynchronizationContext.Current)
            {
                this.synchronizationContext.Post(state => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected Task Execute(object parameter)
        {
            return this.executeMethod(parameter);
        }

        protected bool CanExecute(object parameter)
        {
            return this.canExecuteMethod(parameter);
        }

        async void ICommand.Execute(object parameter)
        {
            await this.Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return this.CanExecute(parameter);
        }
    }
}
