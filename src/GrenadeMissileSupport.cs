using UnityEngine;
using DG.Tweening;

/// <summary>
/// Grenade that explodes, shakes the main camera and plays its own explosion sound on landing.
/// </summary>
public class GrenadeMissileSupport : BaseGrenade
{
    /* The camera shake script will be added automatically by this script */

    [Header("Sounds")]
    public AudioClipExtend soundExplosion;

    private CameraShake cameraShake;

    [Header("GrenadeMissileSupport")]
    public float shakeCameraAmplitude = 0.5f;
    public float shakeCameraDecay = 0.01f;

    protected void Start()
    {
        // Get the CameraShake script attached to the main camera and the shake it
        cameraShake = Camera.main.GetComponent<CameraShake>();

        // Check is the camera shake is there or not if not add one to the main camera
        if (cameraShake == null)
        {
            // Added at runtime so that the shake works even when the camera was set up without
            // one.
            cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
        }
    }

    protected override void Move()
    {
        mover.OnCompleteMoving = OnCompleteMoving;
        mover.Move();
    }

    private void OnCompleteMoving(Vector2 endPosition)
    {
        DoExplosive();
        ShakeCamera();
    }

    private void ShakeCamera()
    {
        // The shake is applied only along x and y, never along depth.
        cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1, 1, 0));
    }

    protected override void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }

    protected override void PlaySoundExp()
    {
        // Plays on sound channel 3 using the clip's own volume scale.
        SingletonBehaviour<SoundManager>.Instance.PlayChannelSound(3, soundExplosion.clip, soundExplosion.volumeScale);
    }
}
