/*
 * Starts a particle system when the object starts and lets callers turn emission on or off. Each
 * call checks isPlaying, so a repeated request in the same direction does nothing.
 */
using UnityEngine;

public class ParticleActivationController : MonoBehaviour {
    [SerializeField]
    private ParticleSystem ps;

    void Start() {
        ps.Play();
    }

    public void startEmitting() {
        if(ps.isPlaying) {
            return;
        }
        ps.Play();
    }

    public void stopEmitting() {
        if(!ps.isPlaying) {
            return;
        }
        ps.Stop();
    }
    public void setEmitting(bool active) {
        if(active) {
            startEmitting();
        } else {
            stopEmitting();
        }
    }
}
