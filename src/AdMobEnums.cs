using UnityEngine;

    #region Android

    // https://developers.google.com/mobile-ads-sdk/docs/admob/fundamentals
    public enum AdMobAndroidAd : int {
        /// <summary>
        /// Values are implicit, 0 to 3 in declaration order, so reordering changes each int.
        /// </summary>
        phone320x50,      // Phone or Tablet: 320xl50 pt
        tablet300x250,    // Portrait: 300x250 pt. Tablet only.
        tablet468x60,     // Landscape:  468x60.  Tablet only.
        tablet728x90      // Tablet only: 728x90 pt
    }


    #endregion


    #region iOS

    /// <summary>
    /// Also implicit 0 to 3; member order fixes the values.
    /// </summary>
    public enum AdMobBannerType : int
    {
        iPhone_320x50, /* Banner size: 320Í50 px */
        iPad_728x90, /* Banner size: 728Í90 px */
        iPad_468x60, /* Banner size: 468Í60 px */
        iPad_320x250, /* Banner Size: 320Í250 px */
    }

    #endregion
