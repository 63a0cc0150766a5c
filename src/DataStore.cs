/// <summary>
/// Builds save keys by appending the SaveId enum name to "Save2?tag=".
/// </summary>
public static class DataStore
{
    public const string saveFileName = "Save";
    const string tag = "?tag=";

    public static string GetBaseIdentifier(SaveId id)
    {
        string saveFile = saveFileName + "2" + tag + id.ToString();
        return saveFile;
    }
}
