/*
 * Holds the UI parts and runtime data for one catalogue entry. MoreApps.BuildAppMenu fills appId,
 * storeURL and trailerURL, and SetAppImage finds the entry by appId.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreAppsEntry : MonoBehaviour
{
  public Image image;
  public Button storeButton;
  public Button trailerButton;

  /// <summary>
  /// These are hidden from the Inspector because they are filled from downloaded data.
  /// </summary>
  [HideInInspector]
  public string appId;
  [HideInInspector]
  public string storeURL;
  [HideInInspector]
  public string trailerURL;
}
