// Stand-in for Prism (Microsoft.Practices.Prism.Commands), which no registry serves: only the members the program calls.
using System;
using System.Threading.Tasks;

namespace Microsoft.Practices.Prism.Commands
{
    /// <summary>
    /// A command that hands its parameter, cast to T, to both delegates.
    /// </summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(parameter => { executeMethod((T)parameter); return Task.CompletedTask; }, parameter => canExecuteMethod((T)parameter))
        {
            if (executeMethod == null || canExecuteMethod == null)
            {
                throw new ArgumentNullException(nameof(executeMethod));
            }
        }
    }
}
