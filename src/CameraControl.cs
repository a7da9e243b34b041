using UnityEngine;

/// <summary>
/// The gameplay camera (on the main camera object): in move state it follows the hero's x within
/// [minX, MaxX], the bounds WaveManager sets for each wave; idle holds still until the hero is
/// spawned. Shake jolts it for a moment.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public static CameraControl Instance;
    public enum CameraState { idle, move }
    public CameraState cameraState;
    public float minX, MaxX;
    public float speed = 30;
    public float timeShake = 0.3f;
    Vector3 pos;
    float shakeLeft, strength;

    void Awake()
    {
        Instance = this;
        pos = transform.position;
    }

    void Update()
    {
        if (cameraState == CameraState.move && PlayerControl.Instance != null)
        {
            // Moving at a bounded speed keeps a change of bounds from snapping the view.
            float x = Mathf.Clamp(PlayerControl.Instance.transform.position.x, minX, MaxX);
            pos.x = Mathf.MoveTowards(pos.x, x, speed * Time.deltaTime);
        }
        Vector3 offset = Vector3.zero;
        if (shakeLeft > 0)
        {
            shakeLeft -= Time.deltaTime;
            float s = strength * Mathf.Max(shakeLeft, 0) / timeShake;
            offset = new Vector3(Random.Range(-s, s), Random.Range(-s, s), 0);
        }
        transform.position = pos + offset;
    }

    public void Shake(float strength)
    {
        this.strength = strength;
        shakeLeft = timeShake;
    }
}
