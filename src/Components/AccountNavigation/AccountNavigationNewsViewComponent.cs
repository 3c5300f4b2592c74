/*
 * Renders the account navigation view for the signed-in user. It processes the module's serialized
 * view model and, for an anonymous request, returns the shared UserAccountNavigation view with the
 * plain module model. For a known user it maps that model onto a MenuNavigationModel. It then
 * fills in the portal setting, the user's name and avatar from the user service, and two
 * configurable favourites links, using fixed default paths when the module config leaves them
 * empty.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.PortalModules.Base.Business;
using GALREVAN.PortalModules.UserAccountNavigation.Models.UserAccountNavigation;
using GALREVAN.PortalMng.Business.Models;
using Weikio.PluginFramework.Abstractions;

namespace GALREVAN.PortalModules.UserAccountNavigation.Components
{
    public class AccountNavigationNewsViewComponent : BaseModuleComponent
    {
        private readonly IUserService _userService;

        public AccountNavigationNewsViewComponent(IServiceProvider serviceProvider, IPluginCatalog pluginCatalog,
            IPortalSettingService portalSettingService, TenantSettings tenantSetting,IUserService userService) : base(serviceProvider,
            pluginCatalog, portalSettingService, tenantSetting)
        {
            _userService = userService;
        }
        public override async Task<IViewComponentResult> InvokeAsync(string moduleViewModel)
        {
            var viewModel = await Process(moduleViewModel);

            // The cast yields null when the stored setting is not a WebPortalSetting, so
            // PortalSetting on the model can end up null.
            var portalSetting = await GetPortalSetting(GetApplicationId()) as WebPortalSetting;
           
            var userId = GetUserId();
            var applicationId = GetApplicationId();
            var viewPath = GetViewPath(viewModel, "UserAccountNavigation",
                "UserAccountNavigation.cshtml");

            // A missing or empty user id ends here, and the view receives the base ModuleViewModel
            // instead of a MenuNavigationModel, so the same view path is rendered with two
            // different model types.
            if (!userId.HasValue || userId.Value == Guid.Empty) return View(viewPath, viewModel);
            
            var menuNavigationModel = AutoMapperUtils.AutoMap<ModuleViewModel, MenuNavigationModel>(viewModel);

            // Both link settings come from module meta fields with an empty default, so an absent
            // field and an empty one both lead to the fallback paths set below; the second key is
            // looked up exactly as spelled, starting in lower case.
            var myFavoriteSaveUrlStr = GetMetaFieldValue(menuNavigationModel.ModuleConfig, "MyFavoriteSaveUrl", "");
            var myFavoriteNearestReadUrlStr = GetMetaFieldValue(menuNavigationModel.ModuleConfig, "myFavoriteNearestReadUrl", "");
            
            // The user lookup happens only after the anonymous check, so it always receives a
            // non-empty id.
            var userInfo = await _userService.FindAsync(applicationId, userId.Value);
            
            menuNavigationModel.PortalSetting = portalSetting;
            menuNavigationModel.Name = userInfo.Name;
            menuNavigationModel.AvatarUrl = userInfo.AvatarUrl;
            menuNavigationModel.MyFavoriteSaveUrl = !string.IsNullOrEmpty(myFavoriteSaveUrlStr) ? myFavoriteSaveUrlStr : "/ca-nhan/tin-da-luu.htm";
            menuNavigationModel.MyFavoriteNearestReadUrl = !string.IsNullOrEmpty(myFavoriteNearestReadUrlStr) ? myFavoriteNearestReadUrlStr : "/ca-nhan/tin-doc-gan-day.htm";

            return View<MenuNavigationModel>(viewPath, menuNavigationModel);
        }
    }
}
