// Stand-in for DevExpress.Mvvm, which no registry serves: the view model's container of the services its views register.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm
{
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface IServiceContainer
    {
        void RegisterService(object service);

        void UnregisterService(object service);

        T GetService<T>() where T : class;
    }

    /// <summary>
    /// GetService returns the service registered last that implements T, or null while none is.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly List<object> services = new List<object>();

        public ServiceContainer(object owner)
        {
        }

        public void RegisterService(object service)
        {
            lock (services)
            {
                services.Remove(service);
                services.Add(service);
            }
        }

        public void UnregisterService(object service)
        {
            lock (services)
                services.Remove(service);
        }

        public T GetService<T>() where T : class
        {
            lock (services)
                return services.OfType<T>().LastOrDefault();
        }
    }
}
