/*
 * Turns a sound's distance from the camera into a volume by passing a normalized distance through
 * a curve set in the asset.
 */
using UnityEngine;

namespace Systems.general.audio {
    [CreateAssetMenu(menuName = "AudioFxConfig")]
    public class AudioFxConfig : ScriptableObject {
        [SerializeField] AnimationCurve volumeCurve;

        [SerializeField] float distanceToCamMaxVolume = 20;
        [SerializeField] float distanceToCamMinVolume = 90;
        [SerializeField] float nonSectorDistanceFactor = 3;

        public float GetVolume(float distanceToCam, float maxVolume) {
            // InverseLerp clamps to 0..1, so with the defaults a distance of 55 gives 0.5,
            // anything under 20 gives 0 and anything over 90 gives 1.
            var normalized = Mathf.InverseLerp(distanceToCamMaxVolume, distanceToCamMinVolume, distanceToCam);
            return volumeCurve.Evaluate(normalized) * maxVolume;
        }
    }
}
