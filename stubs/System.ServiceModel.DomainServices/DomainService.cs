// Stands in for WCF RIA Services' server types (System.ServiceModel.DomainServices.Server and
// .Hosting), written from the domain services of the shift-manager and SL-apps web parts: the
// DomainService base class with its ServiceContext (the calling user), and the attributes that mark
// a service and its invoke operations. There is no RIA host here: whoever hosts a service creates it
// and calls Initialize with the caller's context before its operations.
using System;
using System.Security.Principal;

namespace System.ServiceModel.DomainServices.Server
{
    public class DomainServiceContext
    {
        public DomainServiceContext(IPrincipal user) { User = user; }

        public IPrincipal User { get; private set; }
    }

    public abstract class DomainService
    {
        public DomainServiceContext ServiceContext { get; private set; }

        public virtual void Initialize(DomainServiceContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            ServiceContext = context;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class InvokeAttribute : Attribute
    {
        public bool HasSideEffects { get; set; }
    }
}

namespace System.ServiceModel.DomainServices.Hosting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class EnableClientAccessAttribute : Attribute { }
}
