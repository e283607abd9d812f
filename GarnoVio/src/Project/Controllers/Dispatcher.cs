// Hidden values: the dispatch table behind Dispatcher.Instance.InvokeAsync(<number>, ...) is hidden and
// is not decoded. Every call returns its type's default (no result).
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;

namespace GarnoVio.Project.BLL
{
    public sealed class Dispatcher
    {
        public static Dispatcher Instance { get; } = new Dispatcher();

        public Task<IActionResult> InvokeAsync(int nId, string sType, string sMethod, object[] aArgs)
        {
            return Task.FromResult(default(IActionResult));
        }
    }
}
