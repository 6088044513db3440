/// <summary>
/// Empty serializable base class from which LBUserData derives.
/// </summary>
[System.Serializable]
public class SaveableClass
{
    public SaveableClass()
    {
    }
}
