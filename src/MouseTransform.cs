/*
 * Each physics step casts a ray from the main camera through the mouse and moves this object to
 * where that ray meets the z = 0 plane.
 */
using UnityEngine;

public class MouseTransform : MonoBehaviour
{
        void FixedUpdate()
    {
        Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        Plane zeroPlane = new Plane(Vector3.forward, Vector3.zero);
 
        float distanceFromCamera;
        zeroPlane.Raycast(mouseRay, out distanceFromCamera);
 
        Vector3 mousePos = mouseRay.GetPoint(distanceFromCamera);
        transform.position = mousePos;
    }
}
