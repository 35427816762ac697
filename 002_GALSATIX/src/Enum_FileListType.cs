/// <summary>
/// Which file list CheckRes checks a download against.
/// </summary>
public enum Enum_FileListType
{
    FileList_FileList = 0,
    FileList_CarData,
    FileList_Max,
}
