/*
 * Integration tests that start the host in memory and drive it over HTTP. They sign in through
 * /signin, render a module by posting its JSON model as a form field, and upload files as
 * multipart forms. One host and its singleton services are shared by the whole class through the
 * fixture. Each call to CreateClient starts with its own empty set of cookies, so a sign-in on one
 * client never authenticates another.
 */
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class ModuleTests(WebApplicationFactory<Program> factory) : IClassFixture<WebApplicationFactory<Program>>
{
    private async Task<HttpClient> SignIn(string userId, string password)
    {
        var client = factory.CreateClient();
        // The status is not checked. The factory's client keeps the cookie set by a successful
        // sign-in, and a failed sign-in shows up later as an unauthenticated render.
        await client.PostAsync($"/signin?id={userId}&password={password}", null);
        return client;
    }

    private async Task<string> Render(HttpClient client, string module, string model)
    {
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["model"] = model });
        return await (await client.PostAsync("/modules/" + module, form)).Content.ReadAsStringAsync();
    }

    private Task<HttpResponseMessage> Upload(HttpClient client, string fileName)
    {
        // AvatarFile is the form field name the upload is posted under. The one-byte body keeps
        // the upload far under the 10,000,000-byte size limit.
        var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 1 }), "AvatarFile", fileName } };
        return client.PostAsync("/UpdateImageAvatar/UpdateImageAvatarAccount", form);
    }

    [Fact]
    public async Task MenuShowsEachListMenuItemAsALink()
    {
        // Rendered without signing in: each Key/Value pair in ListMenu is expected back as link
        // text and href.
        var html = await Render(factory.CreateClient(), "UserAccountNavigation",
            """{"ModuleConfig":{"ListMenu":[{"Key":"Profile","Value":"/me"},{"Key":"Logout","Value":"/out"}]}}""");

        Assert.Contains("""<a href="/me">Profile</a>""", html);
        Assert.Contains("""<a href="/out">Logout</a>""", html);
    }

    [Fact]
    public async Task NewsNavigationShowsTheSignedInUserOnly()
    {
        var model = """{"ModuleConfig":{"MyFavoriteSaveUrl":"/saved"}}""";
        var an = "11111111-1111-1111-1111-111111111111";
        var html = await Render(await SignIn(an, "an-2026"), "AccountNavigationNews", model);

        Assert.Contains("Nguyen Van An", html);
        Assert.Contains("""href="/saved">""", html);
        Assert.Contains("""href="/ca-nhan/tin-doc-gan-day.htm">""", html);
        var stranger = factory.CreateClient();
        // This cookie holds the right user id but no authentication ticket, and the test expects
        // the module to render nothing for it.
        stranger.DefaultRequestHeaders.Add("Cookie", "UserId=" + an);
        Assert.Equal("", (await Render(stranger, "AccountNavigationNews", model)).Trim());
    }

    [Fact]
    public async Task ImageUploadBecomesTheAvatarAndOtherFilesAreRefused()
    {
        var binh = await SignIn("22222222-2222-2222-2222-222222222222", "binh-2026");
        var avatarUrl = await (await Upload(binh, "me.png")).Content.ReadAsStringAsync();

        Assert.StartsWith("/uploads/", avatarUrl);
        Assert.False((await Upload(binh, "notes.txt")).IsSuccessStatusCode);
        // The "{}" model leaves ModuleConfig null, which the meta-field helpers accept through
        // their null-conditional lookups. The uploaded URL must appear as an image source, showing
        // that the upload changed the stored avatar.
        Assert.Contains($"src=\"{avatarUrl}\"", await Render(binh, "AccountNavigationNews", "{}"));
    }
}
