/*
 * Releases a native connection along with its configuration and control objects through the
 * dispose pattern: the managed objects are disposed only on an explicit Dispose, while the native
 * connection is destroyed on every path.
 */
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
            if (pConfiguration != null) pConfiguration.Dispose();
            if (pControl != null) pControl.Dispose();
            // Clearing the fields makes a repeated Dispose skip objects already released.
            pConfiguration = null;
            pControl = null;
        }

        private void DisposeUnmanaged()
        {
            // Destroy frees the native block, so the wrapper is dropped and never destroyed twice.
            if (pConnection != null) MitaTo.Connection.Destroy(pConnection);
            pConnection = null;
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            // Runs whether or not disposing is true.
            DisposeUnmanaged();
        }

        public void Dispose()
        {
            Dispose(true);
            // Cleanup is already complete, so the runtime need not run a finalizer for this
            // object.
            GC.SuppressFinalize(this);
        }
    }

}
