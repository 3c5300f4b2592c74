/*
 * View model shared by both navigation components. It extends the module view model with menu
 * entries, portal setting, user name, avatar and the two favourites link URLs.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Framework.MvcModules;
using GALREVAN.PortalMng.Business.Models;

namespace GALREVAN.PortalModules.UserAccountNavigation.Models.UserAccountNavigation

{
    public class MenuNavigationModel : ModuleViewModel
    {
        /// <summary>
        /// Only UserAccountNavigationViewComponent sets this; the other component leaves it unset.
        /// </summary>
        public List<MetaKeyValue> ListMenu { get; set; }

        public WebPortalSetting PortalSetting { get; set; }

        public string AvatarUrl { get; set; }
        public IFormFile AvatarFile { get; set; }
        public string Name { get; set; }
        public string MyFavoriteSaveUrl { get; set; }
        public string MyFavoriteNearestReadUrl { get; set; }
    }

}
