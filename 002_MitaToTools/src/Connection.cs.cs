using System;

namespace MitaTo.Tools
{
    public class Connection : IDisposable
    {
        internal MitaTo.Connection pConnection;
        internal IMitaToConfiguration pConfiguration;
        internal IMitaToControl pControl;

        public Connection()
        {
        }

        private void DisposeManaged()
        {
        }

        private void DisposeUnmanaged()
        {
        }

        /// <summary>
        /// Overrides release their resources here; true means Dispose called it.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
        }

        public void Dispose()
        {
            Dispose((Boolean)true);
            // Disposal already ran, so the runtime can skip finalizing this object.
            GC.SuppressFinalize(this);
        }
    }

}
