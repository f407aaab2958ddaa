/// <summary>
/// Holds one shared, static save container whose single field records GDPR consent.
/// </summary>
public class SC_SaveManager
{
    public static SaveContainer saveContainer = new SaveContainer();

    [System.Serializable]
    public class SaveContainer
    {
        public bool b_gdpr_accepted;
    }
}
