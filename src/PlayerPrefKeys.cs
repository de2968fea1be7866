/*
 * Holds shared PlayerPrefs key strings for the gyro and tutorial settings.
 */
using UnityEngine;

public class PlayerPrefKeys
{
  public static readonly string gyroKey = "Gyro";
  public static readonly string tutorialKey = "Tutorial";
}
