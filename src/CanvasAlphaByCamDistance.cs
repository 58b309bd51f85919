/*
 * Each frame fades a canvas group according to its distance from the main camera.
 */
using UnityEngine;



public class CanvasAlphaByCamDistance : MonoBehaviour

{

    [SerializeField] private CanvasGroup canvas;

    [SerializeField] private float distanceThreshold = 10;

    [SerializeField] private float distanceThresholdMax = 10;



    void Start()

    {

    }



    // Update is called once per frame

    void Update()

    {

        var dist = Vector3.Distance(Camera.main.transform.position, transform.position);

        // Alpha is one minus the distance mapped against the two thresholds into 0..1, so a higher
        // mapped value makes the canvas more transparent.
        canvas.alpha = 1 - MathHelper.mapValue(distanceThreshold, distanceThresholdMax, dist, 0f, 1f);

    }

}
