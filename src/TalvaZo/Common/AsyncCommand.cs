using System;
using System.Threading.Tasks;

using TalvaZo.Common.Interfaces;

namespace TalvaZo.Common
{
    /// <summary>
    /// Execute starts the task without waiting for it; ExecuteAsync returns it to be awaited.
    /// </summary>
    public class AsyncCommand : RelayCommand, IAsyncCommand
    {
        private readonly Func<object, Task> _executeAsync;

        public AsyncCommand(Func<object, Task> executeAsync, Predicate<object> canExecute = null)
            : base(async x => await executeAsync(x), canExecute)
        {
            _executeAsync = executeAsync;
        }

        public Task ExecuteAsync(object parameter) => _executeAsync(parameter);
    }
}
