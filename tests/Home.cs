namespace RenneVik.Localization.Json.Tests;

/// <summary>
/// Resource type of the tests: its type-based resource name is Home.
/// </summary>
public class Home
{
    public string Title { get; set; } = string.Empty;
}
