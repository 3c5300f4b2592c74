using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ModuleTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    private readonly HttpClient _client = factory.CreateClient();

    private Task<HttpResponseMessage> Post(string url, HttpContent content, string userId)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        if (userId != null)
        {
            request.Headers.Add("Cookie", "UserId=" + userId);
        }
        return _client.SendAsync(request);
    }

    private async Task<string> Render(string module, string model, string userId = null)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["model"] = model });
        return await (await Post("/modules/" + module, form, userId)).Content.ReadAsStringAsync();
    }

    private Task<HttpResponseMessage> Upload(string fileName, string userId)
    {
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "AvatarFile", fileName } };
        return Post("/UpdateImageAvatar/UpdateImageAvatarAccount", form, userId);
    }

    [Fact]
    public async Task MenuShowsEachListMenuItemAsALink()
    {
        var html = await Render("UserAccountNavigation",
            """{"ModuleConfig":{"ListMenu":[{"Key":"Profile","Value":"/me"},{"Key":"Logout","Value":"/out"}]}}""");

        Assert.Contains("""<a href="/me">Profile</a>""", html);
        Assert.Contains("""<a href="/out">Logout</a>""", html);
    }

    [Fact]
    public async Task NewsNavigationShowsTheSignedInUserOnly()
    {
        var model = """{"ModuleConfig":{"MyFavoriteSaveUrl":"/saved"}}""";
        var html = await Render("AccountNavigationNews", model, "11111111-1111-1111-1111-111111111111");

        Assert.Contains("Nguyen Van An", html);
        Assert.Contains("""href="/saved">""", html);
        Assert.Contains("""href="/ca-nhan/tin-doc-gan-day.htm">""", html);
        Assert.Equal("", (await Render("AccountNavigationNews", model)).Trim());
    }

    [Fact]
    public async Task ImageUploadBecomesTheAvatarAndOtherFilesAreRefused()
    {
        var binh = "22222222-2222-2222-2222-222222222222";
        var avatarUrl = await (await Upload("me.png", binh)).Content.ReadAsStringAsync();

        Assert.StartsWith("/uploads/", avatarUrl);
        Assert.False((await Upload("notes.txt", binh)).IsSuccessStatusCode);
        Assert.Contains($"src=\"{avatarUrl}\"", await Render("AccountNavigationNews", "{}", binh));
    }
}
