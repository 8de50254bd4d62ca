/// <summary>
/// Names the menu prefab that holds a panel and the panel's tab index in it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class MenuAssetFileAttribute : System.Attribute
{
    public string path;
    public int index;
}
