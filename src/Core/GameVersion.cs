/// <summary>
/// One row of update_version_{pad|phone}.xml: the local version it updates from and its zip.
/// </summary>
public class GameVersion
{
    public string Version;
    public string Url;
}
