// Stand-in for the GALREVAN portal framework's common types, settings and services, and Weikio's plugin catalog.
using System.Text.Json;
using Mapster;

namespace Weikio.PluginFramework.Abstractions
{
    /// <summary>
    /// Empty in this stub, whereas Weikio's IPluginCatalog declares members to initialize the
    /// catalog and to get its plugins.
    /// </summary>
    public interface IPluginCatalog
    {
    }

    public class EmptyPluginCatalog : IPluginCatalog
    {
    }
}

namespace GALREVAN.Framework.Common
{
    public static class AutoMapperUtils
    {
        public static TDestination AutoMap<TSource, TDestination>(TSource source) => source.Adapt<TDestination>();
    }
}

namespace GALREVAN.Framework.Entities.Metadata
{
    public class MetaKeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}

namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public bool IsSuperUser { get; set; }
    }
}

namespace GALREVAN.PortalMng.Business.Models
{
    public class WebPortalSetting
    {
    }
}

namespace GALREVAN.Framework.MvcModules
{
    public class TenantSettings
    {
        public Guid ApplicationId { get; set; }
    }

    public class ModuleViewModel
    {
        public Dictionary<string, JsonElement> ModuleConfig { get; set; }
    }

    public interface IPortalSettingService
    {
        Task<object> GetAsync(Guid applicationId);
    }

    public class PortalSettingService(object setting) : IPortalSettingService
    {
        public Task<object> GetAsync(Guid applicationId) => Task.FromResult(setting);
    }
}
