/*
 * Runs a gun as a four-state machine (inactive, active, reloading and out of ammo), registered in
 * InitStates, which leaves the weapon inactive. Active and DeActive are the outside switches;
 * while active, OnDuring_Active checks ammo and either fires or moves to reloading or out of ammo.
 * Fire is throttled by fireRateTimer and takes one round from both the total currentAmmo and the
 * clip. It then plays the muzzle flash, animation and sound and raises a weapon-attack event.
 * Reloading runs a timed coroutine that fills the clip and drops back to inactive, and out of ammo
 * shows a notice and loops a sound for a set time before doing the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseWeapon : AbstractFSMBehaviour
{
    [Header("Bullet Attributes")]
    public GameObject bulletPrefab;
    public string title;
    public float damage;
    public float speedBullet;
    public float fireRate = 0.1f; //10fire/1 second
    public int shootThroughMax = 1; //Bullet with through shoot

    //bullet critical when shoot, sector damage per shoot
    public float criticalMulti; //damage x criticalMuti

    //Tinh theo % => random
    public float criticalChance;

    [Header("Ammo")]
    protected int currentAmmo; //ammo left

    public int maxClip = 10; //Totel clip
    public int ammoInClip; //10 (bullet) per 1 clip
    public int currentAmmoInClip; //10 (bullet) per 1 clip

    public LayerMask layerMaskCollider;

    //Title text for 2 events: out ammo and reloading
    private static string noAmmoText = "OUT OF AMMO";
    private static string reloadingText = "RELOADING";

    public float intervalReloading = 1f; //Show nontification menu for reloading
    public float intervalOutOfAmmoText = 3f; //Show nontification menu for out of ammo //3f

    public int CurrentAmmo { get { return currentAmmo; } }
    /// <summary>
    /// Integer division of the rounds left by clip size, e.g. 25 rounds with 10 per clip gives 2.
    /// An ammoInClip of 0 throws DivideByZeroException.
    /// </summary>
    public int RestClip { get { return currentAmmo / ammoInClip; } }

    public bool IsActive
    {
        get { return currentState == stateActive; }
    }

    [Header("Base Attributes")]
    public GameObject muzzlePrefab;
    public Transform muzzlePosition;
    public Transform[] firePositions;
    public DisplaySprites displaySprites;
    public AnimationClip animationClip;

    [Header("Sounds")]
    public AudioClip soundShoot;
    public float volumeScale = 1.0F;
    public AudioClip noAmmoSound;

    public AudioClip reloadingSound;

    protected BaseState stateActive, stateInActive, stateOutAmmo, stateReloading;

    protected float fireRateTimer;

    private Coroutine reloading;

    protected Animator animator;

    public virtual void Awake()
    {
        animator = base.gameObject.GetComponent<Animator>();
    }

    public void ReCalculateCurrentAmmo()
    {
        // Refills the total to maxClip full clips, e.g. 10 x 10 = 100, but leaves the clip count
        // as it is, unlike SetAmmoFirstTime.
        this.currentAmmo = maxClip * ammoInClip;
    }

    public void SetAmmoFirstTime()
    {
        this.currentAmmo = maxClip * ammoInClip;
        this.currentAmmoInClip = ammoInClip;
    }

    void OnDisable()
    {
        // Forcing inactive before stopping coroutines brings a disabled weapon back idle rather
        // than mid-reload or mid out-of-ammo timer. Hiding the menu clears any notice whose hiding
        // coroutine was just stopped.
        SwitchState(stateInActive);
        StopAllCoroutines();

        NotificationMenu.Hide();
    }

    public override void InitStates()
    {
        base.InitStates();

        this.stateActive = new BaseState("stateActive")
        {
        };

        this.stateInActive = new BaseState("stateInActive")
        {
        };

        this.stateOutAmmo = new BaseState("state_out_of_ammor")
        {
        };

        this.stateReloading = new BaseState("state_reloading")
        {
        };

        RegisterState(stateActive);
        RegisterState(stateInActive);
        RegisterState(stateOutAmmo);
        RegisterState(stateReloading);

        stateActive.OnEnterState = OnEnter_Active;
        stateActive.OnDuringState = OnDuring_Active;

        stateInActive.OnEnterState = OnEnter_InActive;

        stateOutAmmo.OnEnterState = OnEnterOutAmmoState;
        stateOutAmmo.OnExitState = OnExitOutAmmoState;
        stateOutAmmo.OnDuringState = OnDuringOutAmmoState;

        stateReloading.OnEnterState = OnEnterReloading;
        stateReloading.OnExitState = OnExitReloading;

        SwitchState(stateInActive);
    }

    private void OnExitReloading()
    {
        // Reload fills the clip before switching state, so an empty clip here means the reload was
        // cut short, e.g. by OnDisable. In that case the coroutine is stopped and the belt bar's
        // progress is reset to 0.
        if (currentAmmoInClip == 0)
        {
            StopCoroutine(reloading);
            //Update ammo = 0
            AmmunitionBeltBar ammoBar = FindObjectOfType<AmmunitionBeltBar>();

            if (ammoBar != null)
            {
                ammoBar.ShowReloadingProgress(this, 0, this.RestClip);
            }
        }
    }

    private void OnEnterReloading()
    {
        reloading = StartCoroutine(Reload());
    }

    protected virtual IEnumerator Reload()
    {
        if (reloadingSound != null)
        {
            SoundManager.Instance.PlaySound(reloadingSound);
        }

        //Show reloading menu
        if (intervalReloading > 0f)
        {
            StartCoroutine(StartShowNotificationMenu(reloadingText, intervalReloading));
        }

        AmmunitionBeltBar ammoBar = FindObjectOfType<AmmunitionBeltBar>();

        // The wait is split into about 20 steps to animate the belt bar. For example, an
        // intervalReloading of 1 gives 0.05 s steps and progress values of 0.05, 0.10 ... 1.0.
        float step = this.intervalReloading / 20f;
        float reloadedTime = 0;

        //Time reloading
        while (reloadedTime < this.intervalReloading)
        {
            reloadedTime += step;

            if (ammoBar != null)
            {
                ammoBar.ShowReloadingProgress(this, reloadedTime / this.intervalReloading, this.RestClip);
            }

            yield return new WaitForSeconds(step);
        }

        // Only the clip is refilled, because currentAmmo already counts these rounds. Switching to
        // inactive afterwards means Active must be called again to resume firing.
        this.currentAmmoInClip = this.ammoInClip;

        GlobalEventsTrigger.OnWeaponReloadedTrigger(this);

        SwitchState(stateInActive);
    }

    IEnumerator StartShowNotificationMenu(string mes, float time)
    {
        NotificationMenu.Show(mes);

        yield return new WaitForSeconds(time);

        // Skips the hide when the menu was already closed in the meantime.
        if (!NotificationMenu.Instance.gameObject.activeInHierarchy)
        {
            yield break; //Stop right when dialog is not opened
        }

        NotificationMenu.Hide();
    }

    private void OnDuringOutAmmoState()
    {
    }

    private void OnExitOutAmmoState()
    {
        ToogleNoAmmoSound(false);
    }

    private void OnEnterOutAmmoState()
    {
        StartCoroutine(StartShowNotificationMenu(noAmmoText, intervalOutOfAmmoText));
        // After intervalOutOfAmmoText seconds (3 by default) the weapon returns to inactive. A
        // later Active call then checks ammo again and re-enters this state if the weapon is still
        // empty.
        StartCoroutine(HandleOutOfAmmo(intervalOutOfAmmoText));

        ToogleNoAmmoSound(true);
    }

    private IEnumerator HandleOutOfAmmo(float duration)
    {
        yield return new WaitForSeconds(duration);

        SwitchState(stateInActive);
    }

    public void Reset()
    {
        // Refills the total only. The clip keeps its count, so an empty clip still leads to a
        // reload on the next Active.
        this.currentAmmo = (this.maxClip * this.ammoInClip);
        SwitchState(stateInActive);
    }

    protected virtual void Fire()
    {
        // fireRateTimer holds the earliest time of the next shot, e.g. a shot at Time.time 5.00
        // with fireRate 0.1 blocks until 5.10. Calls in between return without using ammo.
        if (fireRateTimer > Time.time)
        {
            return;
        }

        fireRateTimer = Time.time + fireRate;

        currentAmmo--;
        currentAmmoInClip--;

        Handle_Firing();

        TriggerEventWeaponAttack();
    }

    protected void TriggerEventWeaponAttack()
    {
        OnWeaponAttack weaponAttack = new OnWeaponAttack
        {
            weapon = this
        };

        EventManager.Instance.TriggerEvent(weaponAttack);
    }

    /// <summary>
    /// List all actions of weapon fire
    /// </summary>
    protected virtual void Handle_Firing()
    {
        SpawnMuzzleFlash();
        PlayShootingAnimation();
        PlaySoundShoot();
    }

    protected virtual void PlaySoundShoot()
    {
        SoundManager.Instance.PlayChannelSound(base.gameObject.GetInstanceID(), soundShoot, volumeScale);
    }

    protected virtual void ToogleNoAmmoSound(bool isPlay)
    {
        if (noAmmoSound == null)
        {
            return;
        }

        if (isPlay)
        {
            // Keyed by this object's instance id so the false branch, which OnExitOutAmmoState
            // calls, can stop the same loop by that id.
            SoundManager.Instance.PlayLoopSoundWithDelay(base.gameObject.GetInstanceID(), noAmmoSound, 0.5f, 1f);
        }
        else
        {
            SoundManager.Instance.StopLoopSoundWithDelay(base.gameObject.GetInstanceID());
        }
    }

    protected virtual void SpawnMuzzleFlash()
    {
        if (muzzlePrefab == null)
        {
            return;
        }

        GameObject newObject = SpawnerManager.Instance.Instantiate(muzzlePrefab, base.gameObject.transform, Vector2.zero);
        Vector3 size = muzzlePrefab.transform.localScale;

        //This object spawn inside a scaled object
        newObject.transform.localScale = size;
        //localscale = scale offset from parent //clone prefab keep their value

        //if has muzzle position => add position
        if (muzzlePosition != null)
        {
            newObject.transform.position = muzzlePosition.position;
        }
        else //if not => auto add fire position 
        {
            // Without a muzzlePosition, this needs at least one entry in firePositions, or the
            // index throws.
            newObject.transform.position = firePositions[0].position;
        }
    }

    protected virtual void PlayShootingAnimation()
    {
        // Layer -1 lets Unity pick whichever layer holds the Shooting state, and time 0 restarts
        // it from the first frame on every shot.
        animator.Play("Shooting", -1, 0);
    }

    public virtual void Active()
    {
        // Running out of total ammo takes priority over an empty clip. Each branch switches only
        // when the weapon is not already in the target state, so the enter callback, which starts
        // coroutines, does not run twice.
        if (currentAmmo <= 0)
        {
            if (currentState != stateOutAmmo)
            {
                SwitchState(stateOutAmmo);
            }

            return;
        }

        if (currentAmmoInClip == 0)
        {
            if (currentState != stateReloading)
            {
                SwitchState(stateReloading);
            }

            return;
        }

        if (currentState != stateActive)
        {
            SwitchState(stateActive);//enter active
        }
    }

    public virtual void DeActive()
    {
        // Reloading can't be cancelled from here; Reload itself switches to inactive when it is
        // done.
        if (currentState == stateReloading)
        {
            return; //dont stop reloading anytime
        }

        SwitchState(stateInActive);
    }

    #region Event static

    /// <summary>
    /// Call by event change weapon
    /// </summary>
    public virtual void CheckAmmo()
    {
        //check if out of ammo in clip => reloading and switch off collider so pellet dont auto slash
        if (currentAmmo <= 0)
        {
            // Gives a short 0.5 s notice and a single sound without entering the out-of-ammo
            // state.
            StartCoroutine(StartShowNotificationMenu(noAmmoText, 0.5f));
            SoundManager.Instance.PlaySound(noAmmoSound);
        }
        else if (currentAmmoInClip == 0)
        {
            if (currentState != stateReloading)
            {
                SwitchState(stateReloading);
            }
        }
    }

    public void AddReviveAmmoByPercent(float percent) //eg percent=0.05 (5%)
    {
        // The cast truncates before scaling by clip size. With maxClip 10, ammoInClip 10 and
        // percent 0.25, (int)2.5 = 2 clips = 20 rounds, while a percent of 0.05 gives 0. A total
        // below that value is raised to it; otherwise the total is rounded up to whole clips, e.g.
        // 23 becomes 30.
        int revivedAmmo = (int)(this.maxClip * percent) * this.ammoInClip;

        if (currentAmmo < revivedAmmo)
        {
            currentAmmo = revivedAmmo;
        }
        else
        {
            currentAmmo = (int)(Mathf.Ceil(currentAmmo / (float)this.ammoInClip)) * this.ammoInClip;
        }

        this.currentAmmoInClip = ammoInClip;

        //Push event to change ammount
        GlobalEventsTrigger.OnWeaponReloadedTrigger(this);
    }

    protected virtual void RotateToCursor(Vector2 limitRotationAngle)
    {
        //limitRotationAngle = new Angle x => 160,180,260 //160 = limit head down, // 180 = full turn 

        Vector2 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 dirToTarget = mousePoint - (Vector2)gameObject.transform.position;

        float turnAngle = HA_RotateHelper.Instance.GetAngleByDirection(dirToTarget, HA_RotateHelper.RotationArrow.Up);

        // The limits use the same degrees that GetAngleByDirection returns, with x as the lower
        // bound and y as the upper bound.
        turnAngle = Mathf.Clamp(turnAngle, limitRotationAngle.x, limitRotationAngle.y);

        gameObject.transform.rotation = Quaternion.Euler(0, 0, turnAngle);
    }

    public void ResetAnimator()
    {
        animator.Rebind(); //Shooting anim back frame 0
    }

    #endregion Event static

    #region State actions

    protected virtual void OnEnter_Active()
    {
    }

    protected virtual void OnDuring_Active()
    {
        // Ammo is re-checked during the active state, so running dry while firing moves the weapon
        // on at once. Fire is only reached with rounds in both the total and the clip.
        if (currentAmmo <= 0)
        {
            if (currentState != stateOutAmmo)
            {
                SwitchState(stateOutAmmo);
            }

            return;
        }

        if (currentAmmoInClip == 0)
        {
            if (currentState != stateReloading)
            {
                SwitchState(stateReloading);
            }

            return;
        }

        Fire();
    }

    protected virtual void OnEnter_InActive()
    {
    }

    #endregion State actions
}
