using System.Globalization;

var builder = WebApplication.CreateBuilder(args);

// Registered before view localization, so its string and HTML localizer factories are the JSON ones.
builder.Services.AddJsonLocalization(options => options.ResourcesPath = "Resources");
builder.Services.AddRazorPages().AddViewLocalization();
// Maps each zh-CN text to its en-US translation, read as configuration keys.
builder.Configuration.AddLanguagePackage(Path.Combine(builder.Environment.ContentRootPath, "Resources", "Home.en-US.json"), new CultureInfo("zh-CN"), "en-US");

var app = builder.Build();
app.UseInject();

// The culture is chosen with ?culture=.
string[] cultures = ["zh-CN", "en-US", "fr", "fr-CA"];
app.UseRequestLocalization(new RequestLocalizationOptions().SetDefaultCulture("zh-CN").AddSupportedCultures(cultures).AddSupportedUICultures(cultures));
app.MapRazorPages();

app.Run();
