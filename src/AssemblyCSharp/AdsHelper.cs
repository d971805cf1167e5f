/*
 * Declares an empty AdsHelper class in the AssemblyCSharp namespace.
 */
using GoogleMobileAds.Api;
using UnityEngine;
namespace AssemblyCSharp
{
	public class AdsHelper
	{
    }
}
