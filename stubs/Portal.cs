// Stand-in for the GALREVAN portal's base classes of module components and controllers.
using System.Security.Claims;
using System.Text.Json;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalModules.Base.Business;
using Microsoft.AspNetCore.Mvc;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.Base.Business
{
    public abstract class BaseModuleComponent : ViewComponent
    {
        private readonly IPortalSettingService _portalSettingService;
        private readonly TenantSettings _tenantSettings;

        protected BaseModuleComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSettings)
        {
            _portalSettingService = portalSettingService;
            _tenantSettings = tenantSettings;
        }

        public abstract Task<IViewComponentResult> InvokeAsync(string moduleViewModel);

        public static Guid? UserIdOf(ClaimsPrincipal user) =>
            Guid.TryParse(user.FindFirstValue(ClaimTypes.NameIdentifier), out var id) ? id : null;

        protected Task<ModuleViewModel> Process(string moduleViewModel) =>
            Task.FromResult(JsonSerializer.Deserialize<ModuleViewModel>(moduleViewModel));

        protected Task<object> GetPortalSetting(Guid applicationId) => _portalSettingService.GetAsync(applicationId);

        protected Guid GetApplicationId() => _tenantSettings.ApplicationId;

        protected Guid? GetUserId() => UserIdOf(UserClaimsPrincipal);

        protected string GetViewPath(ModuleViewModel viewModel, string folder, string file) => $"~/Views/{folder}/{file}";

        protected string GetMetaFieldValue(Dictionary<string, JsonElement> config, string key, string defaultValue) =>
            config?.GetValueOrDefault(key) is { ValueKind: JsonValueKind.String } value ? value.GetString() : defaultValue;

        protected List<MetaKeyValue> GetMetaFieldSelectionValues(Dictionary<string, JsonElement> config, string key) =>
            config?.GetValueOrDefault(key) is { ValueKind: JsonValueKind.Array } value
                ? value.Deserialize<List<MetaKeyValue>>() : new List<MetaKeyValue>();
    }
}

namespace GALREVAN.PortalMVC.Controller
{
    public class BaseMvcController(TenantSettings tenantSettings) : Microsoft.AspNetCore.Mvc.Controller
    {
        protected Guid GetApplicationId() => tenantSettings.ApplicationId;

        protected Guid? GetUserId() => BaseModuleComponent.UserIdOf(User);
    }
}
