// Stand-in for the GALREVAN identity service: users held in memory.
using GALREVAN.Framework.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.Identity.Entities.Enums;
using GALREVAN.Identity.Models.UserModels;

namespace GALREVAN.Identity.DB.Entities
{
    public class IdmUser
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string Name { get; set; }
        public string AvatarUrl { get; set; }
    }
}

namespace GALREVAN.Identity.Entities.Enums
{
    public enum UserTypeEnum
    {
        CaNhanNgoai
    }
}

namespace GALREVAN.Identity.Models.UserModels
{
    public class UserUpdateRequestModel
    {
        public Guid Id { get; set; }
        public string AvatarUrl { get; set; }
        public UserTypeEnum TypeObj { get; set; }
        public bool IsActive { get; set; }
    }
}

namespace GALREVAN.Identity.Business
{
    public interface IUserService
    {
        Task<IdmUser> FindAsync(Guid applicationId, Guid userId);
        Task<IdmUser> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor);
    }

    public class InMemoryUserService(List<IdmUser> users) : IUserService
    {
        public Task<IdmUser> FindAsync(Guid applicationId, Guid userId) => Task.FromResult(users.Single(user => user.Id == userId));

        public async Task<IdmUser> UpdateAsync(Guid applicationId, Guid userId, UserUpdateRequestModel model, RequestUser actor)
        {
            var user = await FindAsync(applicationId, userId);
            user.AvatarUrl = model.AvatarUrl;
            return user;
        }
    }
}
