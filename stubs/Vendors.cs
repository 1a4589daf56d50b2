// Stand-ins for third parties: Unity's standard car assets (CarController, CarAudio: no car, no
// sound, only whether the engine sound is on) and the Appodeal ad SDK (no ad service: an
// interstitial is loaded once the SDK is initialized, and showing one counts it and logs it).
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
    }

    public class CarAudio : MonoBehaviour
    {
        public bool isPlaying { get; private set; }

        public void StartSound() { isPlaying = true; }
        public void StopSound() { isPlaying = false; }
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        static bool initialized;
        public static int shown;

        public static void initialize(string appKey, int adTypes) { initialized = true; }
        public static bool isLoaded(int adTypes) { return initialized; }

        public static bool show(int adTypes)
        {
            shown++;
            Debug.Log("Appodeal: interstitial shown");
            return true;
        }
    }
}
