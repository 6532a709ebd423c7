/*
 * Drives the player's aiming and attacking through a state machine with gun, grenade and dying
 * states. Start hooks the game-loaded callback, which enters the gun state. It then hands the
 * equipped guns and grenades from PlayerEquipmentContainer to the in-game lists, resets health and
 * the barrier, and sends a start event unless an IntroController is present. The active state's
 * during-handler reads EasyTouch.current: in the gun state touches turn the pivot and fire the
 * active gun, and in the grenade state dragging shows an indicator and releasing throws the
 * selected item. Hurt lowers health, updates the barrier visuals and shakes the camera; at zero
 * health it enters the dying state, which raises OnPlayerDied.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using System.Collections;
using PathologicalGames;
using Firebase.Analytics;

public class PlayerController: AbstractFSMBehaviour, ITutLearner
{
    /// <summary>
    /// Created in InitStates; the gun state is entered after loading, after reviving and after each
    /// grenade release.
    /// </summary>
    private BaseState useGunState;
    private BaseState useGrenadeState;
    private BaseState dyingState;

    /// <summary>
    /// SwitchGrenade, SwitchGun and entering the gun state change it; OnWeaponAttack reads it to
    /// pick the animator parameter.
    /// </summary>
    public ATTACK_MODE attackMode;

    public BaseWeapon activeGun;

    /// <summary>
    /// Set by SwitchGrenade from PlayerEquipmentContainer.activeItems; AttackByGrenade instantiates
    /// copies of it.
    /// </summary>
    public GameObject activeItem;

    public Action OnPlayerDied;

    [Header("Player barries effect state")]
    public GameObject[] playerBaries;

    [Header("Bloods")]
    public GameObject[] bloodExpPrefabs;
    public Transform positionCreateBlood;

    [Header("Camera shake")]
    public float shakeCameraAmplitude = 0.1f;
    public float shakeCameraDecay = 0.01f;

    [Header("Smokes")]
    public Transform[] smokeEmiters;

    public float maxHealth = 100f;

    /// <summary>
    /// Hurt writes this field directly and refreshes the bar itself; Revive goes through the Health
    /// setter.
    /// </summary>
    private float currentHealth;    

    private Transform pivot;
    private Animator animator;    

    private InGameWeaponList weaponController;
    private InGameItemList itemController;

    private GamePlayManager gamePlay;

    /// <summary>
    /// Reset to -1 after each throw, so a second throw needs a new selection.
    /// </summary>
    private int activeItemPos;
    private int activeGunPos;

    private CameraShake cameraShake;

    /// <summary>
    /// Percent thresholds: at or below 20 the barrier is BROKEN, at or below 50 it is WEAK,
    /// otherwise NORMAL.
    /// </summary>
    private int[] barieHealthPercentLevel = new int[] { 50, 20 };

    private PlayerBarieType playerBarieType;

    private PlayerBarie currentBarie;

    public float Health
    {
        get { return currentHealth;  }
        set {

                // No clamping here; callers such as Revive cap the value first.
                currentHealth = value;

                if (Menu<GamePlayMenu>.Instance != null)
                {
                    Menu<GamePlayMenu>.Instance.ShowPlayerHealthProgress(currentHealth / maxHealth, (int)currentHealth);
                }                
            }
    }

    private bool isHurt;
    public bool IsHurt
    {
        get { return isHurt; }
    }

    /// <summary>
    /// Screen-space offset added to the touch in MODE1, so the aim point sits away from the finger.
    /// </summary>
    public Vector2 fingerOffset;
    /// <summary>
    /// Recorded at each touch start; in MODE2, AttackByGun rotates the aim direction by it about z.
    /// </summary>
    private float angleOffset;

    public CONTROL_MODE controlMode;

    public Action<TUT_TYPE> OnLearningCompleted { get; set; }

    /// <summary>
    /// The slot button that chose the current grenade; hovering over it or releasing on it cancels
    /// the throw.
    /// </summary>
    private GameObject currentItemUIObject;

    public IEnumerator Start()
    {
        gamePlay = Finder.Instance.gamePlayerManager;
        // Plain assignment, so any handler set earlier on OnLoadedGame is replaced.
        gamePlay.OnLoadedGame = HandleOnLoadedGame;

        pivot = transform.Find("Pivot");
        animator = GetComponent<Animator>();

        RegisterEvents();
        base.Start();

        weaponController = FindObjectOfType<InGameWeaponList>();
        itemController = FindObjectOfType<InGameItemList>();

        // Equipment, health and barrier setup all run only after this wait.
        yield return new WaitForSeconds(0.1f);

        string power_up_items = string.Empty;
        string weapon_equiped = string.Empty;

        if (itemController!=null)
        {
            // Each entry needs a BaseGrenade. Titles are joined with a trailing comma for
            // analytics, e.g. A and B give "A,B,".
            GameObject[] grenades = PlayerEquipmentContainer.Instance.activeItems;
            BaseGrenade[] grenadesInfor = new BaseGrenade[grenades.Length];
            for (int i=0; i<grenades.Length;i++)
            {
                grenadesInfor[i] = grenades[i].GetComponent<BaseGrenade>();
                // Hidden here; AttackByGrenade activates the copies it instantiates.
                grenades[i].gameObject.SetActive(false);

                power_up_items += grenadesInfor[i].title+",";
            }

            itemController.SetItemList(grenadesInfor);
        }       

        if (weaponController!=null)
        {
            GameObject[] gunPrefabs = PlayerEquipmentContainer.Instance.activeGuns;
            BaseWeapon[] gunInfor = new BaseWeapon[gunPrefabs.Length];
            for (int i = 0; i < gunPrefabs.Length; i++)
            {
                gunInfor[i] = gunPrefabs[i].GetComponent<BaseWeapon>();
                // Ammo is set up before the gun is hidden; Active(0) below then selects the first
                // gun.
                gunInfor[i].SetAmmoFirstTime();
                gunInfor[i].gameObject.SetActive(false);

                weapon_equiped += gunInfor[i].title+",";
            }

            weaponController.SetWeaponList(gunInfor);
            weaponController.Active(0);
        }
        
        // Written to the field directly, and the bar is set to full just below.
        currentHealth = maxHealth;

        if (Menu<GamePlayMenu>.Instance!=null)
        {
            Menu<GamePlayMenu>.Instance.ShowPlayerHealthProgress(1,(int)maxHealth);
        }

        // ShakeCamera needs the cached component, and DoPlayerHurtEffect needs the currentBarie
        // that ResetBarie sets, so both must run before the first Hurt.
        CacheData();
        ResetBarie();

        // Analytics run only when the scene has no IntroController; stage 2, level 5 gives
        // level_2_5.
        if (FindObjectOfType<IntroController>()==null)
        {
            OneTracker.Instance.SetUserProperty("current_level", string.Format("level_{0}_{1}", PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel()));

            Parameter[] param = new Parameter[]
            {
                new Parameter("weapon_equiped",weapon_equiped),
                new Parameter("power_up_items",power_up_items),
                new Parameter("current_level",  string.Format("level_{0}_{1}",PlayerPrefsManager.GetSelectedStage(),PlayerPrefsManager.GetSelectedLevel()))
            };

            OneTracker.Instance.TriggerEvent(string.Format(FireBaseEvent.EVENT_START_GAME, PlayerPrefsManager.GetSelectedStage(), PlayerPrefsManager.GetSelectedLevel()),param);
        }
    }

    private void CacheData()
    {
        // Adds a CameraShake to the main camera when it has none, so ShakeCamera has a target.
        cameraShake = Camera.main.GetComponent<CameraShake>();
        if (cameraShake == null)
        {
            cameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
        }
    }

    private void RegisterEvents()
    {
        // Paired with RemoveEvents in OnDestroy, so the listener does not outlive this object.
        EventManager.Instance.AddListener<OnWeaponAttack>(OnWeaponAttack);
    }

    private void RemoveEvents()
    {
        EventManager.Instance.RemoveListener<OnWeaponAttack>(OnWeaponAttack);
    }

    private void OnWeaponAttack(OnWeaponAttack parameters)
    {
        // Gun attacks fire a one-shot trigger; grenade attacks set a bool.
        if (attackMode == ATTACK_MODE.GUN)
        {
            animator.SetTrigger("isFiring");
        }
        else
        {
            animator.SetBool("isThrowing", true);
        }
    }

    /// <summary>
    /// Signed angle between the touch direction and the pivot's up axis. The sign comes from the z
    /// of the cross product with the barrel, so the two sides of the barrel get opposite signs.
    /// </summary>
    private float GetToAheadGunAngle(Gesture gesture)
    {
        Vector3 gesturePosition = Camera.main.ScreenToWorldPoint(gesture.position); // touch position
        Vector3 gestureDir = gesturePosition - pivot.position;
        // Vector2.Angle drops z and returns 0 to 180. With the pivot pointing up, a touch to the
        // right gives +90 and one to the left gives -90.
        float angle = Vector2.Angle(gestureDir, pivot.up);

        if (Vector3.Cross(gestureDir, pivot.up).z < 0)
        {
            angle = -angle;
        }

        return angle;
    }

    private void HandleOnLoadedGame()
    {
        // Entering the gun state lets its during-handler turn touches into shots.
        SwitchState(useGunState);
    }

    private void HandleOnGrenadeButtonClicked()
    {
        // Flips attackMode only; the current state is left as it is.
        if (attackMode == ATTACK_MODE.GUN)
        {
            attackMode = ATTACK_MODE.GRENADE;
        }
        else
        {
            attackMode = ATTACK_MODE.GUN;
        }
    }

    public void SwitchGrenade(int index,GameObject uiButton)
    {
        // The mode changes before the index check, so an out-of-range index still leaves GRENADE
        // set, with no item or state change.
        if (attackMode == ATTACK_MODE.GUN)
        {
            attackMode = ATTACK_MODE.GRENADE;
        }

        if (index < 0 || index >= PlayerEquipmentContainer.Instance.activeItems.Length)
        {
            return;
        }
        
        this.activeItemPos = index;
        this.activeItem = PlayerEquipmentContainer.Instance.activeItems[index];
        this.currentItemUIObject = uiButton;
        // If the grenade state is already active, only the item and slot change.
        if (currentState!=useGrenadeState)
        {
            SwitchState(useGrenadeState);
        }
    }

    public override void OnDestroy()
    {
        // Clears the death callback and the event listener, and cancels pending Invoke calls.
        base.OnDestroy();
        OnPlayerDied = null;
        RemoveEvents();
        CancelInvoke();        
    }

    public override void InitStates()
    {
        // Registers the three states and binds their handlers; the dying state has only an enter
        // handler.
        base.InitStates();

        dyingState = new BaseState("dying_state");

        useGrenadeState = new BaseState("use_grenade_state");
        useGunState = new BaseState("use_gun_state");

        RegisterState(dyingState);
        RegisterState(useGrenadeState);
        RegisterState(useGunState);

        //dyingState
        dyingState.OnEnterState = HandleOnEnterDyingState;

        //Attack State
        useGunState.OnEnterState = HandleOnEnterUseGun;
        useGunState.OnExitState = HandleOnExitUseGun;
        useGunState.OnDuringState = HandleOnDuringUseGun;

        useGrenadeState.OnEnterState = HandleOnEnterUseGrenade;
        useGrenadeState.OnExitState = HandleOnExitUseGrenade;
        useGrenadeState.OnDuringState = HandleOnDuringGrenade;
    }

    private void HandleOnDuringGrenade()
    {
        // Only the two UI gesture types below are handled; other touch types do nothing while
        // aiming a grenade.
        Gesture gesture = EasyTouch.current;

        // Fixed radius passed to GrenadeIndicator.Show.
        float radius = 2f;

        if (gesture.type==EasyTouch.EvtType.On_OverUIElement)
        {
            List<RaycastResult> results = UIUtilities.GetUIContainsScreenPos(gesture.position);
            if (results.Count>0)
            {
                foreach (RaycastResult result in results)
                {
                    // Over the selecting slot, the indicator is hidden and the slot deactivated,
                    // so the throw is withheld.
                    if (result.gameObject == currentItemUIObject)
                    {
                        InGameItemSlot slot = currentItemUIObject.GetComponent<InGameItemSlot>();

                        if (slot != null)
                        {
                            slot.DeActive();
                        }

                        ToogleGrenadeIndicator(gesture, false, radius);

                        return;
                    }
                }
            }
            
            // Anywhere else, the indicator follows the touch.
            ToogleGrenadeIndicator(gesture, true, radius);
        }
        else if (gesture.type==EasyTouch.EvtType.On_UIElementTouchUp)
        {
            List<RaycastResult> results = UIUtilities.GetUIContainsScreenPos(gesture.position);
            if (results.Count > 0)
            {
                foreach (RaycastResult result in results)
                {
                    if (result.gameObject == currentItemUIObject)
                    {
                        InGameItemSlot slot = currentItemUIObject.GetComponent<InGameItemSlot>();

                        if (slot != null)
                        {
                            slot.DeActive();
                        }

                        // Releasing on the selecting slot cancels without throwing.
                        SwitchState(useGunState);

                        return;
                    }
                }
            }
            
            ToogleGrenadeIndicator(gesture, false, radius);
            // The indicator is hidden first, then the throw runs while activeItemPos still holds
            // the selection, then the gun state resumes.
            AttackByGrenade(gesture);
            SwitchState(useGunState);
        }
    }

    private void HandleOnExitUseGrenade()
    {
    }

    private void HandleOnEnterUseGrenade()
    {
    }

    private void HandleOnDuringUseGun()
    {
        Gesture gesture = EasyTouch.current;

        // The offset is recorded before the same gesture is tested as a shot, so MODE2 aiming
        // starts from this touch.
        if (gesture.type == EasyTouch.EvtType.On_TouchStart)
        {
            angleOffset = GetToAheadGunAngle(gesture);
        }

        if (IsSimpleTouchDown(gesture))
        {
            AttackByGun(gesture);
        }
        else if (gesture.type==EasyTouch.EvtType.On_OverUIElement)
        {
            // Drags over buttons do not fire, so pressing UI does not also shoot.
            if (!UIUtilities.IsButton(gesture.pickedUIElement))
            {
                AttackByGun(gesture);
            }
        }
        else if (gesture.type==EasyTouch.EvtType.On_TouchUp|| gesture.type==EasyTouch.EvtType.On_UIElementTouchUp)
        {
            // Any touch-up stops a running gun.
            if (activeGun != null && activeGun.IsActive)
            {
                activeGun.DeActive();
            }
        }
    }

    private void HandleOnExitUseGun()
    {
    }

    private void HandleOnEnterUseGun()
    {
        // Each return to the gun state resets the mode, e.g. after a grenade throw or a revive.
        attackMode = ATTACK_MODE.GUN;
    }

    private void HandleOnEnterDyingState()
    {
        // Called on each entry into dying; Hurt ignores hits while in that state.
        if (OnPlayerDied == null)
        {
            return;
        }

        OnPlayerDied();
    }

    private void HandleOnEnterNormalState()
    {
        // Returning from grenade mode re-selects the last gun by activeGunPos.
        if (attackMode == ATTACK_MODE.GRENADE)
        {
            SwitchGun(activeGunPos);
        }
    }

    private void HandleOnDuringNormalState()
    {
        
    }

    private void HandleOnDuringAttackingState()
    {
        // In grenade mode, no gun shot is made.
        if (attackMode == ATTACK_MODE.GRENADE)
        {
            return;
        }

        Gesture gesture = EasyTouch.current;
        if (IsSimpleTouchDown(gesture))
        {
            AttackByGun(gesture);
        }
    }

    //grenade
    private void AttackByGrenade(Gesture gesture)
    {
        // Turns the pivot toward the touch. It then spawns a copy of activeItem at the player,
        // with the touch point as the NormalGrenadeMover target; the item needs both BaseGrenade
        // and NormalGrenadeMover.
        Vector3 gesturePosition = Camera.main.ScreenToWorldPoint(gesture.position); // touch position
        Vector3 gestureDir = gesturePosition - pivot.position;
        // With forward along z, the pivot's up axis points at the touch in the 2D plane.
        pivot.rotation = Quaternion.LookRotation(Vector3.forward, gestureDir);

        if (activeItemPos >=0 && activeItem != null )        
        {
            GameObject itemInstance = Instantiate(activeItem);
            itemInstance.SetActive(true);

            itemInstance.transform.position = transform.position;
            BaseGrenade grenade = itemInstance.GetComponent<BaseGrenade>();

            NormalGrenadeMover mover = itemInstance.GetComponent<NormalGrenadeMover>();
            mover.ToPosition = gesturePosition;

            grenade.Active();         
            // The slot's recuperate effect lasts for the grenade's delay.
            itemController.PlayRecuperateEffect(activeItemPos, grenade.delay);

            activeItemPos = -1;

            if (OnLearningCompleted!=null)
            {
                // The tutorial callback fires 0.2 s later.
                StartCoroutine(FireOnLearningGrenadeCompleted(0.2f, TUT_TYPE.USE_GRENADE));
            }
        }
    }

    private IEnumerator FireOnLearningGrenadeCompleted(float delayTime, TUT_TYPE tutType)
    {
        yield return new WaitForSeconds(delayTime);
        // Checked again after the wait, since the callback can be cleared meanwhile.
        if (OnLearningCompleted!=null)
        {
            OnLearningCompleted(tutType);
        }
    }

    //GUN
    private void AttackByGun(Gesture gesture)
    {
        // MODE1 shifts the touch by fingerOffset in screen space; MODE2 rotates the direction by
        // angleOffset. Other modes aim straight at the touch.
        Vector3 gesturePos = Camera.main.ScreenToWorldPoint(gesture.position);

        if (controlMode==CONTROL_MODE.MODE1)
        {            
            Vector2 centerPos = gesture.position + fingerOffset;
            gesturePos = Camera.main.ScreenToWorldPoint(centerPos);
        }

        Vector3 gestureDir = gesturePos - pivot.position;

        if (controlMode==CONTROL_MODE.MODE2)
        {
            gestureDir = Quaternion.Euler(0,0,angleOffset) * gestureDir;
        }

        Quaternion rotation = Quaternion.LookRotation(Vector3.forward, gestureDir);

        Vector3 rot = rotation.eulerAngles;
        // eulerAngles gives z in 0 to 360 (e.g. -60 arrives as 300); it is limited through
        // MathfLib.ClampAngleFromZero with 90 before being applied.
        rot.z = MathfLib.ClampAngleFromZero(rot.z, 90);
        pivot.rotation = Quaternion.Euler(rot);

        // GetFaceDirection re-reads EasyTouch.current and returns MIDDLE for anything but a simple
        // touch-down, so drags over UI clear both flags.
        FACE_DIRECTION face_direction = GetFaceDirection();

        switch (face_direction)
        {
            case FACE_DIRECTION.MIDDLE:
                {
                    animator.SetBool("isLeft", false);
                    animator.SetBool("isRight", false);

                    break;
                }
            case FACE_DIRECTION.LEFT:
                {
                    animator.SetBool("isLeft", true);
                    animator.SetBool("isRight", false);
                    break;
                }
            case FACE_DIRECTION.RIGHT:
                {
                    animator.SetBool("isLeft", false);
                    animator.SetBool("isRight", true);
                    break;
                }
        }        

        // activeGun must already be set by SwitchGun.
        if (!activeGun.IsActive)
        {
            activeGun.Active();
        }

        if (OnLearningCompleted != null)
        {
            // The weapon tutorial uses a 0.5 s delay, and every shot while the callback is set
            // starts another coroutine.
            StartCoroutine(FireOnLearningGrenadeCompleted(0.5f, TUT_TYPE.USE_WEAPON));
        }
    }

    public void ToogleGrenadeIndicator(Gesture gesture, bool isShow, float radius)
    {
        if (isShow)
        {            
            Vector3 pos = Camera.main.ScreenToWorldPoint(gesture.position);
            int itemType = 0;
            if (activeItemPos == 1)
            {
                itemType = activeItemPos;
            }
            // The indicator style comes from the active item's grenadeType; the position is the
            // raw touch point in world space.
            GrenadeIndicator.Instance.Show(pos, radius, activeItem.GetComponent<BaseGrenade>().grenadeType);
        }
        else
        {
            GrenadeIndicator.Instance.Hide();
        }
    }

    private void HandleOnEnterAttackingState()
    {
        if (attackMode == ATTACK_MODE.GUN)
        {
            return;
        }

        Gesture gesture = EasyTouch.current;        
    }

    private void HandleOnExitAttackingState()
    {
        // Leaving an attack in gun mode stops the gun.
        if (attackMode == ATTACK_MODE.GUN)
        {
            activeGun.DeActive();
        }
    }

    public override void OnDrawGizmos()
    {
    }

    private bool IsSimpleTouchDown(Gesture gesture)
    {
        // True only for a first-finger touch-down whose picked object is named ScreenTouch; other
        // colliders or a second finger don't count.
        if (gesture.type == EasyTouch.EvtType.On_TouchDown)
        {
            if (gesture.fingerIndex==0)
            {
                if (gesture.pickedObject != null &&
                gesture.pickedObject.name.Equals("ScreenTouch"))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsSimpleTouchUp(Gesture gesture)
    {
        if (gesture.type == EasyTouch.EvtType.On_TouchUp)
        {
            if (gesture.fingerIndex == 0)
            {
                if (gesture.pickedObject != null &&
                gesture.pickedObject.name.Equals("ScreenTouch"))
                {
                    return true;
                }
            }
        }
        return false;
    }    

    private FACE_DIRECTION GetFaceDirection()
    {
        Gesture gesture = EasyTouch.current;
        if (IsSimpleTouchDown(gesture))
        {
            Vector3 gesturePos = Camera.main.ScreenToViewportPoint(gesture.position);

            Vector3 gestureDir = gesturePos - pivot.position;

            Vector3 barrel = pivot.TransformDirection(Vector3.up);
            float angle = Vector2.Angle(barrel, gestureDir);
            Vector3 cross = Vector3.Cross(barrel, gestureDir);

            // Within 30 degrees of the barrel it stays MIDDLE, e.g. 20 gives MIDDLE and 45 picks a
            // side. A positive cross z gives RIGHT; negative or zero gives LEFT.
            if (Mathf.Abs(angle) > 30)
            {
                if (cross.z > 0)
                {
                    return FACE_DIRECTION.RIGHT;
                }
                else
                {
                    return FACE_DIRECTION.LEFT;
                }
            }            
        }
        return FACE_DIRECTION.MIDDLE;
    }

    public void Hurt(float damage)
    {
        // Hits while dying are ignored.
        if (currentState == dyingState)
        {
            return;
        }

        // Health stops at 0; e.g. 30 health and 50 damage gives 0, and the state switches to dying
        // below.
        currentHealth = Mathf.Max(currentHealth - damage,0);

        isHurt = true;
        // Effects run on every hit, including the fatal one, before the dying switch.
        DoPlayerHurtEffect();

        if (Menu<GamePlayMenu>.Instance!=null)
        {
            Menu<GamePlayMenu>.Instance.ShowPlayerHealthProgress(currentHealth / maxHealth, (int)currentHealth);
        }

        if (currentHealth <= 0 && currentState != dyingState)
        {
            SwitchState(dyingState);
        }
    }

    private void DoPlayerHurtEffect()
    {
        CreateHurtUI();
        // The damage tint goes on the current barrier before ChangeBarieByHealth may swap in
        // another.
        currentBarie.ShowBarieTakeDamageColor();
        ChangeBarieByHealth();
        ShakeCamera();
        PlaySoundHurt();
    }

    private void CreateHurtUI()
    {
        if (Menu<GamePlayMenu>.Instance==null)
        {
            return;
        }

        Menu<GamePlayMenu>.Instance.DoHurtEffect();
    }

    public void CreateBloodExp()
    {
        if (bloodExpPrefabs == null || bloodExpPrefabs.Length <=0)
        {
            return;
        }

        // The int overload excludes the upper bound, so index runs from 0 to Length-1.
        int index = UnityEngine.Random.Range(0, bloodExpPrefabs.Length);

        if (index>=0 &&index<bloodExpPrefabs.Length)
        {
            GameObject exp = SpawnerManager.Instance.Instantiate(bloodExpPrefabs[index]);
            // Requires positionCreateBlood to be assigned.
            exp.transform.position = positionCreateBlood.position;
        }        
    }

    private void ShakeCamera()
    {
        cameraShake.ShakeCamera(shakeCameraDecay, shakeCameraAmplitude, new Vector3(1, 1, 0));
    }

    private void PlaySoundHurt()
    {
        SingletonBehaviour<SoundManager>.Instance.PlaySoundPlayerHurt();
    }

    private void ChangeBarieByHealth()
    {
        // E.g. 35 of 100 is 35 percent, which gives WEAK; exactly 20 gives BROKEN, since both
        // checks are inclusive.
        float healthPercent = GetCurrentHealthPercentage(currentHealth, maxHealth);

        if (healthPercent <= barieHealthPercentLevel[1])
        {
            ChangeBarie(PlayerBarieType.BROKEN);
        }
        else if (healthPercent <= barieHealthPercentLevel[0])
        {
            ChangeBarie(PlayerBarieType.WEAK);
        }
        else
        {
            ChangeBarie(PlayerBarieType.NORMAL);
        }
    }

    private float GetCurrentHealthPercentage(float currentHealth, float maxHealth)
    {
        return currentHealth / maxHealth * 100;
    }

    private void ChangeBarie(PlayerBarieType type)
    {
        // An unchanged type returns early, so the shown barrier isn't reset on every hit.
        if (playerBarieType == type)
        {
            return;
        }

        playerBarieType = type;

        switch (type)
        {
            case PlayerBarieType.NORMAL:
                {
                    SwitchPlayerBarie(0);
                    break;
                }
            case PlayerBarieType.WEAK:
                {
                    SwitchPlayerBarie(1);
                    break;
                }
            case PlayerBarieType.BROKEN:
                {
                    SwitchPlayerBarie(2);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void SwitchPlayerBarie(int index)
    {
        if (index>=3)
        {
            Debug.LogError("Only have 3 baries");
            return;
        }

        // The old barrier is hidden before the new one is shown and reset.
        if (currentBarie!=null)
        {
            currentBarie.gameObject.SetActive(false);
        }        

        playerBaries[index].SetActive(true);

        currentBarie = playerBaries[index].GetComponent<PlayerBarie>();
        currentBarie.ResetBarie();
    }

    public void CreateSmoke(Vector2 attackerPosition)
    {
        // Emits from the emitter nearest the attacker; each entry needs a SmokeEmiter.
        Transform bestEmiter = HA_SpaceHelper.Instance.GetNearestTransform(attackerPosition, smokeEmiters);

        bestEmiter.GetComponent<SmokeEmiter>().Emit();
    }

    public void SwitchGun(int index)
    {
        // The mode becomes GUN even when the index turns out invalid.
        if (attackMode == ATTACK_MODE.GRENADE)
        {
            attackMode = ATTACK_MODE.GUN;
        }

        if (index < 0 || index >= PlayerEquipmentContainer.Instance.activeGuns.Length)
        {
            return;
        }

        GameObject prefab = PlayerEquipmentContainer.Instance.activeGuns[index];

        if (prefab==null)
        {
            return;
        }        

        activeGunPos = index;

        // First pick: activate, announce, then check ammo. Later picks do the same after hiding
        // the old gun, but check ammo before announcing.
        if (activeGun == null)
        {
            if (!prefab.activeInHierarchy)
            {
                prefab.SetActive(true);
            }

            activeGun = prefab.GetComponent<BaseWeapon>();

            GlobalEventsTrigger.OnSwitchGunTrigger(activeGun);

            activeGun.CheckAmmo();
        }
        else
        {
            // Choosing the current gun again hides it, then reactivates the same object.
            if (activeGun.gameObject.activeInHierarchy)
            {
                activeGun.gameObject.SetActive(false);
                activeGun.DeActive();
            }

            if (!prefab.activeInHierarchy)
            {
                prefab.SetActive(true);
            }

            activeGun = prefab.GetComponent<BaseWeapon>();

            activeGun.CheckAmmo();

            GlobalEventsTrigger.OnSwitchGunTrigger(activeGun);
        }
    }

    public void Revive(float bonusHealth, float reviveAmmoPercent)
    {
        SwitchState(useGunState);

        // Capped through the setter, which also refreshes the bar; e.g. 0 + 50 with a max of 100
        // gives 50.
        Health = Mathf.Min(maxHealth, Health + bonusHealth);

        // The barrier returns to NORMAL whatever the new health is, until the next hit recomputes
        // it.
        ResetBarie();

        GameObject[] guns = PlayerEquipmentContainer.Instance.activeGuns;

        foreach (GameObject go in guns)
        {
            // Every equipped gun, active or not, gets revive ammo.
            go.GetComponent<BaseWeapon>().AddReviveAmmoByPercent(reviveAmmoPercent);
        }
    }

    public void StopPlayerAndGun()
    {
        // Rebind resets the animator to its default state and parameters.
        animator.Rebind();
        activeGun.ResetAnimator();
        activeGun.DeActive();
    }

    private void ResetBarie()
    {
        // The type is set before switching, so a later ChangeBarie(NORMAL) returns early.
        playerBarieType = PlayerBarieType.NORMAL;
        SwitchPlayerBarie(0);
    }

    public override void Update()
    {
        base.Update();
    }
}
