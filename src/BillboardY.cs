/*
 * Every frame copies the main camera's Euler angles, negated when invert is set, onto the axes
 * chosen in the axis flags, and keeps this object's own angles on the other axes.
 */
using UnityEngine;



public class BillboardY : MonoBehaviour

{

    [System.Flags]

    private enum Axis

    {

        X = 0b100,

        Y = 0b010,

        Z = 0b001,



        XY = 0b110,

        XZ = 0b101,

        YZ = 0b011,



        XYZ = 0b111

    }



    private Camera cached_cam;



    [SerializeField] private Axis axis;

    [SerializeField] private bool invert;



    private void Update()

    {

        if (cached_cam is null) cached_cam = Camera.main;



        float xPlane = (axis & Axis.X) > 0 ? 1 : 0;

        float yPlane = (axis & Axis.Y) > 0 ? 1 : 0;

        float zPlane = (axis & Axis.Z) > 0 ? 1 : 0;



        Vector3 planes = new Vector3(xPlane, yPlane, zPlane);



        // Vector3.Scale masks the angles per axis. With axis XZ, planes is (1,0,1), so X and Z
        // come from the camera and Y keeps the object's own angle.
        transform.rotation = Quaternion.Euler(Vector3.Scale(transform.eulerAngles, Vector3.one - planes) + Vector3.Scale(cached_cam.transform.eulerAngles * (invert ? -1 : 1), planes));

    }

}
