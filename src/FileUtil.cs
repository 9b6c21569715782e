using UnityEngine;

public static class FileUtil
{
	/// <summary> Folder for files written at run time (screenshots). </summary>
	public static string GetExternDataPath()
	{
		return Application.persistentDataPath;
	}
}
