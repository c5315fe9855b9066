using UnityEngine;

/// <summary>
/// The macro map's camera: it glides to its destination and zoom. DisableCamera keeps the player
/// from moving it.
/// </summary>
public class CreationCameraUpdater : MonoBehaviour
{
    public static CreationCameraUpdater Instance;
    public static bool DisableCamera;

    // How much of the map the camera shows; it glides towards ZoomDestination.
    public float Zoom = 2.5f;
    public Vector3 Destination;
    public float ZoomDestination = 2.5f;

    void Awake()
    {
        Instance = this;
        Destination = transform.position;
    }

    // The camera keeps its own depth.
    public void SetDestination(Vector3 destination)
    {
        Destination = new Vector3(destination.x, destination.y, transform.position.z);
    }

    public void SetZoomDestination(float zoom)
    {
        ZoomDestination = zoom;
    }

    void Update()
    {
        float step = Mathf.Clamp01(5f * Time.deltaTime);
        transform.position += (Destination - transform.position) * step;
        Zoom += (ZoomDestination - Zoom) * step;
    }
}
