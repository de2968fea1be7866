// Stand-in for the expansion-file downloader plug-in's script (a store-and-device service that is
// not reached from here): InitiateObb only logs that the download was asked for.
using UnityEngine;

public class DownloadObbExample : MonoBehaviour
{
    public void InitiateObb()
    {
        Debug.Log("Expansion-file download asked for");
    }
}
