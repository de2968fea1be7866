using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Panel that lists recommended apps from an online catalogue; opening a store page or trailer
/// first goes through the age gate.
/// </summary>
public class MoreApps : MonoBehaviour
{
  public Transform moreAppsContainer;
  public GameObject moreAppsButton;

  public CanvasGroup moreAppsPanel;
  public GameObject loading;
  public GameObject failed;

  public AgeGate ageGate;

  private List<MoreAppsEntry> moreAppsSections;

  private int appCount;
  private int loadedAppCount;

  private const string APP_KEY = "mlpmovie";

  /// <summary>
  /// Where the catalogue is downloaded from.
  /// </summary>
  public string jsonLocation = "https://www.studio.example/moreapps/moreApps.json";

  /// <summary>
  /// Static so the parsed catalogue survives this component being destroyed or the scene reloading,
  /// avoiding a second download.
  /// </summary>
  private static JSONObject moreAppsJson;

  private FlurryHandler flurryHandler;

  private string currentStoreURL;
  private string currentTrailerURL;

  /// <summary>
  /// Reset to false in Awake, so the menu is always built on the first BuildMenu.
  /// </summary>
  private bool appDataLoaded = true;

  private void Awake()
  {
    flurryHandler = GetComponent<FlurryHandler>();

    // ensure nothing is being interactbale
    moreAppsPanel.alpha = 0;
    // Hidden and non-blocking until BuildMenu runs, so nothing behind it can be tapped before the
    // data arrives.
    moreAppsPanel.blocksRaycasts = false;

    appDataLoaded = false;
  }

  public void Activate()
  {
    // log that we activated in flurry
    flurryHandler.FlurryLogEvent("More Apps Visited");

    // build the menu
    BuildMenu();
  }

  public void Deactivate()
  {
    moreAppsPanel.blocksRaycasts = false;
    moreAppsPanel.alpha = 0;
    ageGate.isMoreApps = false;
  }

  public void BuildMenu()
  {
    // activate the loading screen since we're getting the page
    loading.SetActive(true);

    // set the panel to active
    gameObject.SetActive(true);

    // and enable raycasting
    moreAppsPanel.blocksRaycasts = true;

    // Both counters are reset here because WaitForLoading compares them and a stale count would
    // show the panel early or never.
    appCount = 0;
    loadedAppCount = 0;

    // Three paths: first visit downloads, a visit after CancelMoreApps rebuilds from the cached
    // JSON, and otherwise the existing buttons are just shown again.
    if (!appDataLoaded)
    {
      if (moreAppsJson == null)
      {
        // get the json file for more app recommendations
        StartCoroutine(FileDownloader.DownloadJSON(jsonLocation, BuildAppMenu, FailedDownloading));
      }
      else
      {
        // we've got the data so just rebuild the menu
        BuildAppMenu(moreAppsJson);
      }
    }
    else
    {
      // data is already loaded, so just set everything up
      moreAppsPanel.alpha = 1;
      loading.SetActive(false);
    }
  }

  /// <summary>
  /// Called with the whole downloaded JSON on first load, or with the already extracted APP_KEY
  /// section when rebuilding, which is why the lookup only runs while the cache is null.
  /// </summary>
  void BuildAppMenu(JSONObject aJson)
  {
    // if the app data hasn't been loaded save it
    if (moreAppsJson == null)
    {
      moreAppsJson = aJson[APP_KEY];
    }

    // if our data is null, don't do the rest
    if (moreAppsJson == null)
    {
      // A catalogue without this app's section shows the failure, as a failed download does.
      FailedDownloading();
      return;
    }

    // One image download is started per entry, so appCount is the number of SetAppImage calls
    // needed before the panel shows. With an empty list both counts are 0 and it shows at once.
    appCount = moreAppsJson.list.Count;

    moreAppsSections = new List<MoreAppsEntry>();

    // go through the list and download the image for each item
    foreach (JSONObject app in moreAppsJson.list)
    {
      // build the generic app buttons
      GameObject appButton = Instantiate(moreAppsButton);
      // The buttons are cloned from the template, so the template's MoreAppsEntry supplies the
      // Image and Button references.
      MoreAppsEntry appButtonComponent = appButton.GetComponent<MoreAppsEntry>();

      appButtonComponent.appId = app["appID"].stringValue;
      StartCoroutine(FileDownloader.DownloadImage(app["imageURL"].stringValue, appButtonComponent.appId, SetAppImage));

      appButtonComponent.storeURL = app["androidStorePageURL"].stringValue;
      appButtonComponent.trailerURL = app["trailerURL"].stringValue;

      // The lambda captures this entry, so each button opens its own URLs.
      appButtonComponent.storeButton.onClick.AddListener(()=>{ ViewStorePage(appButtonComponent); });
      appButtonComponent.trailerButton.onClick.AddListener(()=>{ ViewTrailer(appButtonComponent); });

      moreAppsSections.Add(appButtonComponent);
      appButton.SetActive(true);
      // Passing false keeps the prefab's local layout values instead of preserving its world
      // position under the container.
      appButton.transform.SetParent(moreAppsContainer, false);
    }

    // we've got our data, so set appDataLoaded to true
    appDataLoaded = true;

    // start the loading checker
    StartCoroutine(WaitForLoading());
  }

  /// <summary>
  /// Polls once per frame until every image callback has counted in.
  /// </summary>
  IEnumerator WaitForLoading()
  {
    while (loadedAppCount != appCount)
    {
      yield return null;
    }

    // if all the apps are loaded, show the panel
    moreAppsPanel.alpha = 1;
    loading.SetActive(false);
  }

  void SetAppImage(FileDownloader.ImageData aImageData)
  {
    // Matches by appId, so two entries with the same ID both count but only the first gets its
    // sprite.
    MoreAppsEntry moreAppsEntry = moreAppsSections.Find((MoreAppsEntry a)=>{ return a.appId == aImageData.key; });

    if (moreAppsEntry != null)
    {
      moreAppsEntry.image.sprite = aImageData.sprite;
    }

    // Counted even when no entry matched, so the total still reaches appCount.
    loadedAppCount++;
  }

  /// <summary>
  /// The URL is stored in a field because the age gate callback takes no arguments. A later tap
  /// overwrites it before the gate finishes.
  /// </summary>
  public void ViewStorePage(MoreAppsEntry aMoreAppsButton)
  {
    currentStoreURL = aMoreAppsButton.storeURL;
    ageGate.isMoreApps = true;
    ageGate.isSettings = false;
    ageGate.Activate(OpenStoreURL, null, null);
  }

  public void ViewTrailer(MoreAppsEntry aMoreAppsButton)
  {
    currentTrailerURL = aMoreAppsButton.trailerURL;
    ageGate.isMoreApps = true;
    ageGate.isSettings = false;
    ageGate.Activate(OpenTrailerURL, null, null);
  }

  void OpenStoreURL()
  {
    Application.OpenURL(currentStoreURL);
  }

  void OpenTrailerURL()
  {
    Application.OpenURL(currentTrailerURL);
  }

  void FailedDownloading()
  {
    failed.SetActive(true);
    loading.SetActive(false);
  }

  /// <summary>
  /// Stops pending downloads and destroys the built buttons, so the next BuildMenu rebuilds from
  /// the cached JSON.
  /// </summary>
  public void CancelMoreApps()
  {
    failed.SetActive(false);
    loading.SetActive(false);
    StopAllCoroutines();
    Deactivate();

    // clean up the billboard in case we decide not to turn back
    appDataLoaded = false;
    loadedAppCount = 0;

    if (moreAppsSections != null)
    {
      moreAppsSections.Clear();
    }

    // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop runs.
    for (int i = 0; i < moreAppsContainer.childCount; i++)
    {
      Destroy(moreAppsContainer.GetChild(i).gameObject);
    }
  }
}
