// Stand-in for Prism (Microsoft.Practices.Prism.Commands), which no registry serves: only the members the program calls.
using System;
using System.Threading.Tasks;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command without a parameter. Without a CanExecute delegate it can always run.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(parameter => { executeMethod(); return Task.CompletedTask; }, parameter => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }

        protected DelegateCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod)
            : base(parameter => executeMethod(), parameter => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }

        /// <summary>
        /// A command whose handler returns a task; ICommand.Execute awaits it.
        /// </summary>
        public static DelegateCommand FromAsyncHandler(Func<Task> executeMethod)
        {
            return new DelegateCommand(executeMethod, () => true);
        }
    }
}
