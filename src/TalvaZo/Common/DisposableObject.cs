using System;

namespace TalvaZo.Common
{
    /// <summary>
    /// Dispose calls Dispose(true). Derived classes release what they hold in their override and
    /// then call the base.
    /// </summary>
    public abstract class DisposableObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
