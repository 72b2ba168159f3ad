using System;

namespace AMWebService
{
    /// <summary>
    /// Base of the controllers. Each controller owns the DAOs it creates in its constructor and
    /// releases them in Dispose(bool).
    /// </summary>
    public abstract class BaseController : IDisposable
    {
        private bool m_disposed;

        public void Dispose()
        {
            // The services call Dispose in the try block and again in finally; the DAOs are
            // released once.
            if (m_disposed)
                return;
            m_disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
    }
}
