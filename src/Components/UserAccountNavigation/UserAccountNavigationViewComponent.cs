/*
 * Renders the configurable user account menu. It processes the module's serialized view model,
 * reads the menu entries chosen in the module's ListMenu meta field, and passes them on a
 * MenuNavigationModel to the shared UserAccountNavigation view. It does no user lookup, so its
 * output does not depend on who is signed in.
 */
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.PortalModules.UserAccountNavigation.Models.UserAccountNavigation;
using GALREVAN.PortalMng.Business.Models;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.UserAccountNavigation.Components
{
    public class UserAccountNavigationViewComponent : BaseModuleComponent
    {
        public UserAccountNavigationViewComponent(System.IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting) : base(serviceProvider,
            pluginCatalog, portalSettingService, tenantSetting)
        {
        }
        public override async System.Threading.Tasks.Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);

            var listMenu = GetMetaFieldSelectionValues(viewModel.ModuleConfig, "ListMenu");

            // Mapping copies the module data onto the richer model; ListMenu is then set by hand
            // from the selection values read above.
            var accountNavigationViewModel = AutoMapperUtils.AutoMap<ModuleViewModel, MenuNavigationModel>(viewModel);
            accountNavigationViewModel.ListMenu = listMenu;
            var viewPath = GetViewPath(viewModel, "UserAccountNavigation",
                "UserAccountNavigation.cshtml");

            return View<MenuNavigationModel>(viewPath, accountNavigationViewModel);
        }
    }
}
