using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves the camera, on its GameObject, to its standard, fight and zoom positions.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public int currentCameraIndex = 0;
    /// <summary>A camera position per 10 HP of the enemy.</summary>
    public List<Vector3> zoomsList = new List<Vector3>();
    public Vector3 fightPosition;
    public Vector3 standardPosition;
    public float moveDuration = 1f;

    public IEnumerator UpdateCamera()
    {
        return MoveCamera(zoomsList[currentCameraIndex]);
    }

    public void StartUpdateCameraStart()
    {
        StartCoroutine(MoveCamera(fightPosition));
    }

    public void StartUpdateCameraToStandardPosition()
    {
        StartCoroutine(MoveCamera(standardPosition));
    }

    IEnumerator MoveCamera(Vector3 target)
    {
        Vector3 from = transform.position;
        for (float time = 0; time < moveDuration; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, target, time / moveDuration);
            yield return null;
        }
        transform.position = target;
    }
}
