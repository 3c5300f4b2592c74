// Stand-in for the portal host: registers the module and its services, signs in by cookie, renders modules.
using System.Security.Claims;
using GALREVAN.FileManagementService.Business;
using GALREVAN.Framework.MvcModules;
using GALREVAN.Identity.Business;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.PortalMng.Business.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Weikio.PluginFramework.Abstractions;

// Builds a host that puts the file, user and portal-setting services into dependency injection,
// signs a user in by cookie and renders any view component by name. The "Users" configuration
// section is used twice: the in-memory user service is built from it, and /signin checks ids and
// passwords against the same entries.
var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
// CreateDirectory returns the folder even when it already exists, so every run writes into the
// same uploads folder.
var uploads = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrevan-uploads")).FullName;
builder.Services.AddControllersWithViews();
// The scheme name "Cookies" matches the authentication type that /signin gives its identity.
builder.Services.AddAuthentication("Cookies").AddCookie();
builder.Services.AddSingleton<IPluginCatalog, EmptyPluginCatalog>()
    .AddSingleton<IPortalSettingService>(new PortalSettingService(new WebPortalSetting()))
    .AddSingleton(config.GetSection("Tenant").Get<TenantSettings>())
    .AddSingleton<IUserService>(new InMemoryUserService(config.GetSection("Users").Get<List<IdmUser>>()))
    .AddSingleton<IFileValidator, FileValidator>()
    .AddSingleton<IFileService>(new LocalFileService(uploads));

var app = builder.Build();
// Sign-in succeeds only if a configured user has exactly this Id and Password. The principal then
// carries the id as its NameIdentifier claim, which UserIdOf later parses as a Guid.
app.MapPost("/signin", (string id, string password) => config.GetSection("Users").GetChildren().Any(u => u["Id"] == id && u["Password"] == password)
    ? Results.SignIn(new ClaimsPrincipal(new ClaimsIdentity([new Claim(ClaimTypes.NameIdentifier, id)], "Cookies")))
    : Results.Unauthorized());
// The /uploads request path matches the AbsoluteUri prefix that LocalFileService gives each stored
// file, so a returned URI can be fetched back.
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(uploads), RequestPath = "/uploads" });
app.MapDefaultControllerRoute();
app.Run();

public partial class Program
{
}

public class ModulesController : Controller
{
    [HttpPost("/modules/{name}")]
    public IActionResult Render(string name, string model) => ViewComponent(name, new { moduleViewModel = model });
}
