/*
 * Exposes a read-only static flag that Settings.MoreApps uses to choose which catalogue page to
 * open.
 */
using UnityEngine;

public class Platform : MonoBehaviour 
{
    private static bool isAmazon;

    public static bool IsAmazon
    {
        get
        {
            return isAmazon; 
        }
    }
}
