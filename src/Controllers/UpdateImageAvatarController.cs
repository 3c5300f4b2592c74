/*
 * Handles a posted avatar image for the signed-in user. It loads the user, builds a non-super-user
 * actor from that record, validates the file and uploads it through the file service, then writes
 * the resulting URL onto the user through the user service. The form field must be named
 * AvatarFile to bind to the parameter. The response body is the avatar URL stored on the updated
 * user.
 */
using System;
using GALREVAN.PortalMVC.Controller;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using GALREVAN.Framework.Business;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;
using Microsoft.Extensions.Logging;

namespace GALREVAN.PortalModules.UserAccountNavigation.Controllers
{
    public class UpdateImageAvatarController : BaseMvcController
    {
        private readonly IPortalSettingService _portalSettingService;
        private readonly IUserService _userService;
        private readonly IFileService _fileService;
        private readonly IFileValidator _fileValidator;
        private readonly ILogger<UpdateImageAvatarController> _logger;

        public UpdateImageAvatarController(
            IPortalSettingService portalSettingService,
            IUserService userService,
            IFileService fileService,
            IFileValidator fileValidator,
            TenantSettings tenantSetting,
            ILogger<UpdateImageAvatarController> logger
        )
            : base(tenantSetting) { 
            _portalSettingService = portalSettingService;
            _userService = userService;
            _fileService = fileService;
            _fileValidator = fileValidator;
            _logger = logger;
        }

        [HttpPost]
        public async Task<string> UpdateImageAvatarAccount(IFormFile AvatarFile) {
            var applicationId = GetApplicationId();
            var userId = GetUserId();
            string avatarUrl = string.Empty;
            // One user record supplies both the actor identity and the Id in the update request,
            // so the change is recorded as made by that same user.
            IdmUser userInfo = await _userService.FindAsync(applicationId, userId.Value);
            RequestUser actor = new RequestUser
                {
                    ApplicationId = applicationId,
                    UserId = userInfo.Id,
                    UserName = userInfo.UserName,
                    FullName = userInfo.Name,
                    IsSuperUser = false
                };
            // With no file or a zero-length one, nothing is uploaded and avatarUrl stays empty, so
            // the update below sends an empty AvatarUrl.
            if (AvatarFile != null && AvatarFile.Length > 0) {
                // Validation runs first, ahead of the image check; its result is awaited but not
                // used here.
                await _fileValidator.ValidFile(AvatarFile);
                // The type is judged from the file name, so a file whose name is not an image type
                // ends the request with an ArgumentException carrying UploadFileMustBeImage,
                // before the user is updated.
                if (FileUtils.GetFileType(AvatarFile.FileName) == FileTypeEnum.Image)
                {
                    FileEntity file = FileExtensions.ConvertIFormFileToFileEntity(AvatarFile, applicationId, actor);
                    file = await _fileService.UploadAsync(applicationId, file, AvatarFile, actor);
                    if (file != null)
                    {
                        // A null upload result leaves avatarUrl empty, while an upload with no
                        // metadata object sets it to null.
                        avatarUrl = file.FileMetadataObject?.AbsoluteUri;
                    }
                }
                else {
                    throw new ArgumentException("UploadFileMustBeImage");
                }
            }
            // Besides the avatar URL, every call sets the user type to CaNhanNgoai and marks the
            // account active.
            IdmUser updatedUser = await _userService.UpdateAsync(applicationId, userInfo.Id, new UserUpdateRequestModel
            {
                Id = userInfo.Id,
                AvatarUrl = avatarUrl,
                TypeObj = UserTypeEnum.CaNhanNgoai,
                IsActive = true
            }, actor);

            return updatedUser.AvatarUrl;
        }
    }
}
