/*
 * Serializable settings holding per-platform app IDs and lists of ad unit IDs per ad format.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AdmobIdItem
{
    public string AdnroidId;
    public string IosId;
    /// <summary>
    /// Defaults to "unused" when not set.
    /// </summary>
    public string Editor = "unused";
}

[Serializable]
public class AdmobProperties
{
    public string AppIdAndroid;
    public string AppIdIOS;

    public List<AdmobIdItem> Interstitials;
    public List<AdmobIdItem> Banners;
    public List<AdmobIdItem> RewardVideos;



}
