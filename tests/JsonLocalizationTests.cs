/*
 * Each test writes JSON resource files into a new content root through TestApp, sets the current
 * UI culture, and resolves a localizer from the built app's services. Parallel runs are disabled
 * because UseInject sets static App state that each Join overwrites, and because one test writes
 * into the shared Resources folder beside the test binary. Most tests use Home.fr.json and a fr or
 * fr-CA culture to exercise parent-culture fallback.
 */
using System.Globalization;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenneVik.Localization.Json.Tests;

public class JsonLocalizationTests
{
    /// <summary>
    /// Writes only Home.fr.json, so passing a child culture such as fr-CA makes each lookup fall
    /// back to fr.
    /// </summary>
    private static IStringLocalizer<Home> French(string homeJson, string culture = "fr")
    {
        var services = TestApp.Join(new() { ["Home.fr.json"] = homeJson });
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        return services.GetRequiredService<IStringLocalizer<Home>>();
    }

    [Fact]
    public void Indexer_FindsKeyForUiCultureThenParentCulture()
    {
        var services = TestApp.Join(new() { ["Home.fr.json"] = """{"Title":"Accueil"}""", ["Home.fr-CA.json"] = """{"Hello":"Allo"}""" });
        CultureInfo.CurrentUICulture = new CultureInfo("fr-CA");
        var localizer = services.GetRequiredService<IStringLocalizer<Home>>();

        // Hello is in fr-CA's own file. Title is only in fr, so it is found through the parent
        // culture and is not marked as not found.
        Assert.Equal("Allo", localizer["Hello"].Value);
        var title = localizer["Title"];
        Assert.Equal("Accueil", title.Value);
        Assert.False(title.ResourceNotFound);
    }

    [Fact]
    public void FormattedIndexer_FillsPlaceholders()
    {
        Assert.Equal("3 articles", French("""{"Items":"{0} articles"}""")["Items", 3].Value);
    }

    [Fact]
    public void ResourcesType_TypeBasedReadsTheTypesFileAndCultureBasedEveryFile()
    {
        var files = new Dictionary<string, string> { ["Home.fr.json"] = """{"Title":"Accueil"}""", ["Other.fr.json"] = """{"Bye":"Salut"}""" };
        CultureInfo.CurrentUICulture = new CultureInfo("fr");

        // Type-based mode reads only Home.fr.json, so Bye from Other.fr.json is absent.
        var typeBased = TestApp.Join(files).GetRequiredService<IStringLocalizer<Home>>();
        var cultureBased = TestApp.Join(files, ResourcesType.CultureBased).GetRequiredService<IStringLocalizer<Home>>();

        Assert.Equal(["Title"], typeBased.GetAllStrings(false).Select(s => s.Name));
        // Culture-based mode merges both files. Order() makes the check independent of the order
        // in which the files' keys come back.
        Assert.Equal(["Bye", "Title"], cultureBased.GetAllStrings(false).Select(s => s.Name).Order());
    }

    [Fact]
    public void SharedLocalizer_ReadsResourcesBesideTheApplication()
    {
        var folder = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "Resources"));
        File.WriteAllText(Path.Combine(folder.FullName, "Shared.fr.json"), """{"Save":"Enregistrer"}""");
        CultureInfo.CurrentUICulture = new CultureInfo("fr");

        // The content root given to Join has no files, so Save can come only from Resources beside
        // the test binary.
        var shared = TestApp.Join(new()).GetRequiredService<IStringLocalizer>();

        Assert.Equal("Enregistrer", shared["Save"].Value);
    }

    [Fact]
    public void NestedObjectsAndArrays_FlattenToDottedAndIndexedKeys()
    {
        // Nested objects join keys with dots, and arrays add a zero-based index: Tabs[1] is
        // "Deux".
        var localizer = French("""{"Home":{"Title":"Accueil"},"Tabs":["Un","Deux"]}""");

        Assert.Equal("Accueil", localizer["Home.Title"].Value);
        Assert.Equal("Deux", localizer["Tabs[1]"].Value);
    }

    [Fact]
    public void GetAllStrings_WithParentCultures_ReadsParentValues()
    {
        // fr-CA has no file, so with parent cultures included the single string comes from fr and
        // is marked as found.
        var strings = French("""{"Title":"Accueil"}""", "fr-CA").GetAllStrings(true).ToList();

        var title = Assert.Single(strings);
        Assert.Equal("Accueil", title.Value);
        Assert.False(title.ResourceNotFound);
    }

    [Fact]
    public void HtmlLocalizer_EncodesArguments()
    {
        var services = TestApp.Join(new() { ["Home.fr.json"] = """{"Welcome":"Bonjour <i>{0}</i>"}""" });
        CultureInfo.CurrentUICulture = new CultureInfo("fr");
        // The argument is HTML-encoded, while the resource's own <i> markup is written as it
        // stands.
        var html = services.GetRequiredService<IHtmlLocalizerFactory>().Create(typeof(Home))["Welcome", "<b>Ann</b>"];

        var writer = new StringWriter();
        html.WriteTo(writer, HtmlEncoder.Default);
        Assert.Equal("Bonjour <i>&lt;b&gt;Ann&lt;/b&gt;</i>", writer.ToString());
    }

    [Fact]
    public void HtmlLocalizerFactory_FindsViewResourcesWithoutApplicationPrefix()
    {
        var services = TestApp.Join(new() { ["Pages/Index.fr.json"] = """{"Intro":"Bienvenue"}""" });
        CultureInfo.CurrentUICulture = new CultureInfo("fr");

        // The resource is stored at Pages/Index.fr.json, so the lookup succeeds only if the
        // leading "Example." is dropped from the base name.
        var view = services.GetRequiredService<IHtmlLocalizerFactory>().Create("Example.Pages.Index", "Example");

        Assert.Equal("Bienvenue", view["Intro"].Value);
    }

    [Fact]
    public void AddLanguagePackage_MapsDefaultLanguageTextToTranslation()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(folder, "Menu.zh-CN.json"), """{"Save":"保存"}""");
        File.WriteAllText(Path.Combine(folder, "Menu.en-US.json"), """{"Save":"Save it"}""");
        // A file of the same name in another folder is another resource.
        var other = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(other, "Menu.zh-CN.json"), """{"Open":"打开"}""");
        File.WriteAllText(Path.Combine(other, "Menu.en-US.json"), """{"Open":"Open it"}""");

        // Each call pairs the given en-US file with the zh-CN file of the same name in its folder.
        // The zh-CN texts become keys and the en-US texts their values, so 保存 maps to "Save it".
        // Both packages are kept apart despite sharing a file name.
        var configuration = new ConfigurationBuilder()
            .AddLanguagePackage(Path.Combine(folder, "Menu.en-US.json"), new CultureInfo("zh-CN"), "en-US")
            .AddLanguagePackage(Path.Combine(other, "Menu.en-US.json"), new CultureInfo("zh-CN"), "en-US")
            .Build();

        Assert.Equal("Save it", configuration["保存"]);
        Assert.Equal("Open it", configuration["打开"]);
    }

    [Fact]
    public void GetString_LooksUpTheMembersName()
    {
        var localizer = French("""{"Title":"Accueil","ToString":"Texte"}""");

        // The member named in the expression is the key: x.Title looks up Title, and the call
        // x.ToString() looks up ToString.
        Assert.Equal("Accueil", localizer.GetString<Home>(x => x.Title).Value);
        Assert.Equal("Texte", localizer.GetString<Home>(x => x.ToString()).Value);
    }
}
