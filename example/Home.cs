namespace Example;

/// <summary>
/// The page's resource type: its strings are in Resources/Home.{culture}.json.
/// </summary>
public class Home
{
    public string Title { get; set; } = string.Empty;
}
