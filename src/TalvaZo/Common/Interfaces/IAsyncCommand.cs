/*
 * Command contract whose execution takes one parameter and can be awaited.
 */
using System.Threading.Tasks;

namespace TalvaZo.Common.Interfaces
{
    public interface IAsyncCommand
    {
        Task ExecuteAsync(object parameter);
    }
}
