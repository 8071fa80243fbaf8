/*
 * Declares an ad type enumeration that holds a single member, A_Null.
 */
using UnityEngine;

public enum AdvertisementType
{
    A_Null,
}
