/// <summary>
/// An encoded image to be written to folder/fileName.
/// </summary>
public class SaveImageInfo
{
    public string folder;
    public string fileName;
    public byte[] bytes;

    public SaveImageInfo(string folder, string fileName, byte[] bytes)
    {
        this.folder = folder;
        this.fileName = fileName;
        this.bytes = bytes;
    }
}
