/*
 * Sets this object's forward to the main camera's forward on enable and again in every LateUpdate,
 * so it keeps facing the view.
 */
using UnityEngine;



public class Billboard : MonoBehaviour

{

    private Camera cached_cam;



    private void OnEnable()

    {

        if (cached_cam is null) cached_cam = Camera.main;



        transform.forward = cached_cam.transform.forward;

    }



    private void LateUpdate()

    {

        if (cached_cam is null) cached_cam = Camera.main;



        transform.forward = cached_cam.transform.forward;

    }

}
