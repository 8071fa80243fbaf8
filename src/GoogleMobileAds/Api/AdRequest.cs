/*
 * Declares gender values for ad targeting and the requestable native ad types, whose only member
 * is CustomTemplate.
 */
namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Gender values that can used for targeting Google Mobile Ads.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    /// <summary>
    /// Native ad types that can be requested.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate
    }
}
