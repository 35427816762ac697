// Stand-in for the RongCloud SDK's scene object: the one Rong, made on first use, that carries
// the upload service.
using UnityEngine;

public class Rong : MonoBehaviour
{
    private static Rong s_instance;

    public static Rong Instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("Rong");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<Rong>();
                go.AddComponent<UploadAndDownload>();
            }
            return s_instance;
        }
    }
}
