/*
 * Starts the OBB process on the assigned downloader when activated.
 */
using UnityEngine;

public class PermissionButton : MonoBehaviour
{
  public DownloadObbExample downloader;

  public void Activate ()
  {
    downloader.InitiateObb();
  }
}
