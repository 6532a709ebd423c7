// Issue 5, the player and the weapons: aim and shoot every gun, reload and out of ammo, switch weapon, grenades,
// missile support and getting hurt, through the GamePlay scene built by GamePlayScene, driven by frames, touches
// and clicks.
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The tests share static accessors into the running game and helpers that turn world points into
/// screen touches. They drive the game only through frames, touches and clicks.
/// </summary>
public class WeaponTests : GameTest
{
    /// <summary>
    /// These are looked up on every access, so after a switch Gun returns the newly active gun.
    /// </summary>
    static PlayerController Player { get { return Finder.Instance.playerController; } }
    static GamePlayMenu Hud { get { return Menu<GamePlayMenu>.Instance; } }
    static BaseWeapon Gun { get { return Player.activeGun; } }
    /// <summary>
    /// Slot i follows the order of the grenades passed to Play: in the ice test slot 0 is the ice
    /// grenade and slot 1 the molotov.
    /// </summary>
    static InGameItemSlot Slot(int i) { return Object.FindObjectOfType<InGameItemList>().itemSlots[i]; }

    /// <summary>Level 1 with the guns and grenades equipped, until it plays; its zombies have 1000 health.</summary>
    static void Play(WEAPON_TYPE[] guns = null, ITEM_TYPE[] grenades = null, int zombies = 1, float speed = 3)
    {
        // Every zombie starts at 1000 health, the baseline the damage assertions subtract from.
        GamePlayScene.Open(1, 1, zombies, false, () =>
        {
            GamePlayScene.Zombie.maxHealth = 1000;
            GamePlayScene.Zombie.speed = speed;
        }, guns, grenades);
        StepUntil(() => Finder.Instance.gamePlayerManager.IsPlaying());
    }

    static ZombieNormal FirstZombie()
    {
        ZombieNormal zombie = null;
        // The assignment inside the condition keeps the zombie found on the frame it first
        // appears.
        StepUntil(() => (zombie = Object.FindObjectOfType<ZombieNormal>()) != null);
        return zombie;
    }

    /// <summary>
    /// WorldToScreenPoint returns a Vector3, and the conversion to Vector2 drops its depth.
    /// </summary>
    static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    static void Lift()
    {
        EasyTouch.TouchUp();
        Engine.Step();
    }

    /// <summary>Holds a finger at the world point (just above the player by default) until the condition holds.</summary>
    static void Shoot(Func<bool> until, float x = 0, float y = -3)
    {
        EasyTouch.TouchDown(OnScreen(new Vector3(x, y)));
        StepUntil(until);
        Lift();
    }

    /// <summary>A touch held two frames: one shot.</summary>
    static void ShootOnce(float x = 0, float y = -3)
    {
        int frames = 0;
        // The counter is pre-incremented, so the condition first holds on its third evaluation.
        Shoot(() => ++frames == 3, x, y);
    }

    /// <summary>Puts a finger on the grenade slot, which starts dragging it, and moves it through the world points.</summary>
    static void Drag(InGameItemSlot slot, params Vector3[] path)
    {
        EasyTouch.TouchDown(slot.transform.position);
        // The touch alone does not begin the slot's drag, so OnBeginDrag is called directly before
        // the moves.
        slot.OnBeginDrag(new PointerEventData(EventSystem.current));
        Engine.Step();
        foreach (Vector3 point in path)
        {
            EasyTouch.TouchMove(OnScreen(point));
            Engine.Step();
        }
    }

    static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current));
        Engine.Step();
    }

    [Fact]
    public void AHeldTouchTurnsThePivotTowardItWithinNinetyDegreesAndFiresEveryFireRateUntilLifted()
    {
        Play();
        Transform pivot = Player.transform.Find("Pivot");
        BaseWeapon gun = Gun;
        EasyTouch.TouchDown(OnScreen(new Vector3(3, -1)));
        Engine.Steps(2);
        // Mathf.DeltaAngle(0, z) maps the Euler angle into -180 to 180, so a stored 315 compares
        // as -45.
        Assert.Equal(-45, Mathf.DeltaAngle(0, pivot.eulerAngles.z), 1);
        int clip = gun.currentAmmoInClip, total = gun.CurrentAmmo;
        // One second of holding uses 10 rounds, taken from the clip and the total alike.
        Engine.Advance(1);
        Assert.Equal(10, clip - gun.currentAmmoInClip);
        Assert.Equal(10, total - gun.CurrentAmmo);

        // This point lies further round to the left, but the pivot stops at 90.
        EasyTouch.TouchMove(OnScreen(new Vector3(-5, -4.5f)));
        Engine.Step();
        Assert.Equal(90, Mathf.DeltaAngle(0, pivot.eulerAngles.z), 1);
        Lift();
        clip = gun.currentAmmoInClip;
        // After lifting, a full second passes with no round used.
        Engine.Advance(1);
        Assert.Equal(clip, gun.currentAmmoInClip);
        AssertNoExceptions();
    }

    [Fact]
    public void InTheSecondControlModeATouchBesideTheTurnedBarrelLeavesItWhereItWas()
    {
        Play();
        // The rest of the test runs in MODE2.
        Player.controlMode = CONTROL_MODE.MODE2;
        Transform pivot = Player.transform.Find("Pivot");
        EasyTouch.TouchDown(OnScreen(new Vector3(0, -1)));
        Engine.Steps(2);
        EasyTouch.TouchMove(OnScreen(new Vector3(3, -1)));
        Engine.Step();
        Lift();
        Assert.Equal(-45, Mathf.DeltaAngle(0, pivot.eulerAngles.z), 1);

        // A new touch half a unit beside the first touch point leaves the barrel at -45 instead of
        // turning it toward the touch.
        EasyTouch.TouchDown(OnScreen(new Vector3(0.5f, -1)));
        Engine.Steps(2);
        Assert.Equal(-45, Mathf.DeltaAngle(0, pivot.eulerAngles.z), 1);
        AssertNoExceptions();
    }

    /// <summary>
    /// Only the AK47 row multiplies by 3. For an AK47 with damage d, the zombie ends at 1000 − 3d.
    /// </summary>
    [Theory]
    [InlineData(WEAPON_TYPE.M4A1, 1)]
    [InlineData(WEAPON_TYPE.AK47, 3)]
    [InlineData(WEAPON_TYPE.MINIGUN, 1)]
    [InlineData(WEAPON_TYPE.SHOTGUN, 1)]
    [InlineData(WEAPON_TYPE.BLADE, 1)]
    [InlineData(WEAPON_TYPE.ROCKET, 1)]
    [InlineData(WEAPON_TYPE.CHAINSAW, 1)]
    [InlineData(WEAPON_TYPE.FLAME, 1)]
    public void EveryGunsShotTakesItsDamageTimesItsCriticalOffAZombieInTheWay(WEAPON_TYPE type, int critical)
    {
        Play(new[] { type });
        ZombieNormal zombie = FirstZombie();
        // The test waits until the zombie is below y = 0, in the line of the default shot just
        // above the player.
        StepUntil(() => zombie.transform.position.y < 0);
        Shoot(() => zombie.health < 1000);
        Assert.Equal(1000 - Gun.damage * critical, zombie.health);
        AssertNoExceptions();
    }

    /// <summary>
    /// The M4A1 hits one zombie, the minigun's bullet passes on into the second, and the rocket's
    /// explosion reaches both.
    /// </summary>
    [Theory]
    [InlineData(WEAPON_TYPE.M4A1, 1)]
    [InlineData(WEAPON_TYPE.MINIGUN, 2)]
    [InlineData(WEAPON_TYPE.ROCKET, 2)]
    public void ABulletStopsAfterItsShootThroughZombiesAndARocketExplosionHitsAllAround(WEAPON_TYPE type, int hit)
    {
        Play(new[] { type }, zombies: 2, speed: 2);
        // Both zombies must exist before the single shot is fired.
        StepUntil(() => Object.FindObjectsOfType<ZombieNormal>().Length == 2);
        ShootOnce();
        Engine.Advance(1);
        Assert.Equal(hit, Array.FindAll(Object.FindObjectsOfType<ZombieNormal>(), z => z.health < 1000).Length);
        AssertNoExceptions();
    }

    [Fact]
    public void ABulletThatMissesIsRecycledAtTheOutlineWallAndReused()
    {
        Play();
        ShootOnce(3, -1);
        StraightBullet bullet = Object.FindObjectOfType<StraightBullet>();
        StepUntil(() => !bullet.gameObject.activeSelf, 2);
        // The bullet was deactivated past x = 8, at the outline wall on the right of the aim
        // point.
        Assert.True(bullet.transform.position.x > 8);
        ShootOnce(3, -1);
        // The second shot reuses the same bullet object rather than creating another.
        Assert.Same(bullet, Object.FindObjectOfType<StraightBullet>());
        AssertNoExceptions();
    }

    /// <summary>
    /// Blade level 0 gives 3 blades in all once the first blade hits, and level 2 gives 4, counted
    /// by BulletSawBlade objects.
    /// </summary>
    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 4)]
    public void TheSawBladeSplitsOnItsFirstZombieIntoChildBladesThatSkipIt(int level, int blades)
    {
        PlayerPrefs.SetInt("BLAKE_KEY", level);
        Play(new[] { WEAPON_TYPE.BLADE }, speed: 0.5f);
        ZombieNormal zombie = FirstZombie();
        ShootOnce();
        StepUntil(() => zombie.health < 1000);
        Assert.Equal(blades, Object.FindObjectsOfType<BulletSawBlade>().Length);
        Engine.Advance(1);
        // A second later the zombie has lost exactly one blade's damage, so no child blade hit it
        // again.
        Assert.Equal(1000 - Gun.damage, zombie.health);
        AssertNoExceptions();
    }

    [Fact]
    public void AnEmptyClipReloadsOverTheReloadTimeAndAnEmptyTotalShowsOutOfAmmoAlsoOnASwitchBack()
    {
        // The AK47, listed first, is the active gun. Slow zombies keep the long hold undisturbed.
        Play(new[] { WEAPON_TYPE.AK47, WEAPON_TYPE.M4A1 }, speed: 0.2f);
        BaseWeapon gun = Gun;
        AmmoPercentProgress gauge = (AmmoPercentProgress)Hud.ammunitionBeltBar.ak47AmmoClipBar;
        // The aim point is off to the side, so only the ammo counts matter, not hits.
        EasyTouch.TouchDown(OnScreen(new Vector3(3, -1)));
        StepUntil(() => gun.currentAmmoInClip == 0);
        float emptied = Time.time;
        Engine.Advance(0.5f);
        Assert.Equal("RELOADING", Dialog<NotificationMenu>.Instance.txtMessage.text);
        // Halfway through the reload the gauge is about half full, and its text reads 1.
        Assert.InRange(gauge.ammoClipImage.fillAmount, 0.4f, 0.6f);
        Assert.Equal("1", gauge.txtAmmo.text);
        // The AK47's clip refills to 5 rounds between intervalReloading and intervalReloading +
        // 0.1 seconds after it ran empty.
        StepUntil(() => gun.currentAmmoInClip == 5);
        Assert.InRange(Time.time - emptied, gun.intervalReloading, gun.intervalReloading + 0.1f);
        Assert.Equal(1, gauge.ammoClipImage.fillAmount);

        // When the total reaches 0 the clip stays empty and the notice changes to OUT OF AMMO.
        StepUntil(() => gun.CurrentAmmo == 0);
        Engine.Steps(2);
        Assert.Equal("OUT OF AMMO", Dialog<NotificationMenu>.Instance.txtMessage.text);
        Assert.Equal(0, gun.currentAmmoInClip);
        Lift();

        // Switching from a reloading gun to the empty one shows the notice again.
        InGameWeaponSlot[] slots = Object.FindObjectOfType<InGameWeaponList>().weaponSlots;
        // Slot 1 is the M4A1. Holding fire until its RELOADING notice shows leaves it mid-reload
        // before switching back.
        Click(slots[1].GetComponent<Button>());
        EasyTouch.TouchDown(OnScreen(new Vector3(3, -1)));
        StepUntil(() => Dialog<NotificationMenu>.Instance != null && Dialog<NotificationMenu>.Instance.txtMessage.text == "RELOADING");
        // Returning to the empty AK47 replaces RELOADING with OUT OF AMMO, and the notice is
        // visible again.
        Click(slots[0].GetComponent<Button>());
        Assert.Equal("OUT OF AMMO", Dialog<NotificationMenu>.Instance.txtMessage.text);
        Assert.True(Dialog<NotificationMenu>.Instance.gameObject.activeSelf);
        Engine.Advance(1);
        AssertNoExceptions();
    }

    [Fact]
    public void AStoppedReloadStaysStoppedWhileACompletedOneRefillsTheM4A1sTotal()
    {
        Play(speed: 0.2f);
        BaseWeapon gun = Gun;
        Shoot(() => gun.currentAmmoInClip == 0, 3, -1);
        // A completed reload refills the M4A1's clip to 30 and its total to 300.
        StepUntil(() => gun.currentAmmoInClip == 30);
        Assert.Equal(300, gun.CurrentAmmo);

        Shoot(() => gun.currentAmmoInClip == 0, 3, -1);
        bool reloaded = false;
        // Reset during this second reload stops it. After twice the reload time the clip is still
        // 0 and no Event_WeaponReloaded was raised.
        EventManager.Instance.AddListener<Event_WeaponReloaded>(e => reloaded = true);
        gun.Reset();
        Engine.Advance(2 * gun.intervalReloading);
        Assert.Equal(0, gun.currentAmmoInClip);
        Assert.False(reloaded);
        AssertNoExceptions();
    }

    [Fact]
    public void TappingAWeaponSlotHighlightsItSwitchesTheGunAndTheAmmoGaugeShowsIt()
    {
        Play(new[] { WEAPON_TYPE.M4A1, WEAPON_TYPE.AK47 });
        InGameWeaponSlot[] slots = Object.FindObjectOfType<InGameWeaponList>().weaponSlots;
        AmmunitionBeltBar belt = Hud.ammunitionBeltBar;
        BaseWeapon m4a1 = Gun;
        Assert.True(belt.m4A1AmmoClipBar.gameObject.activeSelf);

        Click(slots[1].GetComponent<Button>());
        // Of the three slots, only the tapped second one is lit.
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(slots, s => s.lightSprite.activeSelf));
        Assert.Equal("AK47", Gun.title);
        Assert.False(m4a1.gameObject.activeSelf);
        Assert.False(belt.m4A1AmmoClipBar.gameObject.activeSelf);
        AmmoPercentProgress gauge = (AmmoPercentProgress)belt.ak47AmmoClipBar;
        // The AK47 gauge reads 2. One shot from its 5-round clip leaves 4, so the fill is 4 / 5 =
        // 0.8.
        Assert.Equal("2", gauge.txtAmmo.text);
        ShootOnce(3, -1);
        Assert.NotNull(Object.FindObjectOfType<BulletCritical>());
        // The AK47's shot creates a BulletCritical, matching its tripled damage in the theory
        // above.
        Assert.Equal(0.8f, gauge.ammoClipImage.fillAmount, 3);

        // The third slot holds no gun, so tapping it keeps the AK47.
        Click(slots[2].GetComponent<Button>());
        Assert.Equal("AK47", Gun.title);
        AssertNoExceptions();
    }

    [Fact]
    public void AGrenadeDraggedOntoTheFieldFliesACurveHurtsAndKnocksBackAndItsSlotRecharges()
    {
        Play(grenades: new[] { ITEM_TYPE.NORMAL_GRENADE }, speed: 0.5f);
        InGameItemSlot slot = Slot(0), charged = null;
        // The listener records which slot raised the full-charge event.
        EventManager.Instance.AddListener<OnGrenadeFullCharged>(e => charged = e.itemSlot);
        StepUntil(() => slot.IsEnable);
        ZombieNormal zombie = FirstZombie();
        // The target is one unit below the zombie.
        Vector3 target = zombie.transform.position + Vector3.down;
        Drag(slot, target);
        GrenadeIndicator indicator = GrenadeIndicator.Instance;
        Assert.True(indicator.indicators[0].activeSelf);
        // The indicator sits on the dragged target in x and y while the finger is down.
        Assert.Equal((Vector2)target, (Vector2)indicator.transform.position);
        Lift();
        Assert.False(indicator.indicators[0].activeSelf);
        Assert.False(slot.IsEnable);

        GrenadeNormal grenade = Object.FindObjectOfType<GrenadeNormal>();
        float y = zombie.transform.position.y, widest = 0;
        // The largest distance from x = 0 during the flight must exceed 0.5, so the grenade swung
        // sideways instead of flying straight.
        StepUntil(() =>
        {
            widest = Mathf.Max(widest, Mathf.Abs(grenade.transform.position.x));
            return !grenade.gameObject.activeSelf;
        });
        Assert.True(widest > 0.5f);
        // The blast takes 50: 1000 − 50 = 950.
        Assert.Equal(950, zombie.health);
        Engine.Advance(0.2f);
        // A moment later the zombie is higher than it was, pushed back.
        Assert.True(zombie.transform.position.y > y);
        StepUntil(() => charged == slot);
        ShootOnce(3, -1);
        // Shooting after the recharge leaves the throw animation flag off.
        Assert.False(Player.GetComponent<Animator>().GetBool("isThrowing"));
        AssertNoExceptions();
    }

    [Fact]
    public void TheIceGrenadeFreezesTheZombiesItLandsOnAndTheMolotovBurnsItsAreaOverItsDuration()
    {
        Play(grenades: new[] { ITEM_TYPE.ICE_GRENADE, ITEM_TYPE.FIRE_GRENADE }, speed: 0.5f);
        StepUntil(() => Slot(1).IsEnable);
        ZombieNormal zombie = FirstZombie();
        Drag(Slot(0), zombie.transform.position);
        Lift();
        // The zombie keeps its exact position for 1.5 seconds after the ice appears, then moves
        // again once the FreezeIce is gone, without losing health.
        StepUntil(() => Object.FindObjectOfType<FreezeIce>() != null);
        Vector3 frozen = zombie.transform.position;
        Engine.Advance(1.5f);
        Assert.Equal(frozen, zombie.transform.position);
        StepUntil(() => zombie.transform.position != frozen, 1);
        Assert.Null(Object.FindObjectOfType<FreezeIce>());
        Assert.Equal(1000, zombie.health);

        Drag(Slot(1), zombie.transform.position + Vector3.down * 0.5f);
        Lift();
        StepUntil(() => Object.FindObjectOfType<RangeAffectMolotov>() != null);
        // The first burn tick takes a quarter of 50, leaving 987.5.
        Assert.Equal(1000 - 50 / 4f, zombie.health);
        Engine.Advance(2);
        // Two seconds later the burn has taken 50 in all (950), and the area is gone.
        Assert.Equal(950, zombie.health);
        Assert.Null(Object.FindObjectOfType<RangeAffectMolotov>());
        AssertNoExceptions();
    }

    [Fact]
    public void ReleasingAGrenadeBackOnItsSlotCancelsTheThrow()
    {
        Play(grenades: new[] { ITEM_TYPE.NORMAL_GRENADE });
        InGameItemSlot slot = Slot(0);
        StepUntil(() => slot.IsEnable);
        // The path goes up onto the field, then back to the slot's own position, converted to
        // world space.
        Drag(slot, new Vector3(0, 2), Camera.main.ScreenToWorldPoint(slot.transform.position));
        Lift();

        Assert.Null(Object.FindObjectOfType<GrenadeNormal>());
        Assert.True(slot.IsEnable);
        Assert.False(GrenadeIndicator.Instance.indicators[0].activeSelf);
        int clip = Gun.currentAmmoInClip;
        ShootOnce(3, -1);
        // The cancelled drag leaves the gun firing normally: one shot uses one round.
        Assert.Equal(clip - 1, Gun.currentAmmoInClip);
        AssertNoExceptions();
    }

    [Fact]
    public void TheFirstMissileStrikeAsksAndIsFreeLaterOnesCostFiveRubiesAndTheMissilesHitTheZombiesThere()
    {
        // The player starts with 7 rubies. The first strike asks and, once accepted, costs nothing
        // (still 7); the second costs 5, leaving 2 and showing "-5".
        PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
        PlayerPrefsManager.AddRubys(7);
        Play(speed: 0.2f);
        ZombieNormal zombie = FirstZombie();
        Click(Hud.buttonUseMissile);
        Assert.Equal("Do you want to call Support Missle with 5 ruby?", Dialog<DialogMenu>.Instance.txtMessage.text);
        Click(Dialog<DialogMenu>.Instance.btnOK);
        Assert.NotNull(Dialog<NotificationCallBackupMenu>.Instance);
        // The button stays disabled until the strike's cooldown ends.
        Assert.False(Hud.buttonUseMissile.interactable);
        StepUntil(() => zombie.health < 1000, 3);
        Assert.Equal(7, PlayerPrefsManager.GetRubys());

        StepUntil(() => Hud.buttonUseMissile.interactable, 5);
        float health = zombie.health;
        Click(Hud.buttonUseMissile);
        Assert.Null(Dialog<DialogMenu>.Instance);
        Assert.Equal(2, PlayerPrefsManager.GetRubys());
        Assert.Equal("-5", Hud.notificationPaymentRubyMissileSupport.paymentText.text);
        StepUntil(() => zombie.health < health, 3);
        AssertNoExceptions();
    }

    /// <summary>
    /// When true, the first-use dialog is closed without accepting. When false, 4 rubies is below
    /// the cost of 5, so only a notice shows.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NoMissileLaunchesWhenTheFirstAskIsAnsweredNoOrLaterTheRubiesAreTooFew(bool firstUse)
    {
        PlayerPrefsManager.SetCanUseMissileSupportStatus(true);
        PlayerPrefsManager.SetFirstTimeUseMissileSupport(firstUse);
        PlayerPrefsManager.AddRubys(4);
        Play(speed: 0.2f);
        ZombieNormal zombie = FirstZombie();
        Click(Hud.buttonUseMissile);
        // Either way no missile comes: for four seconds the zombie keeps 1000 health, the rubies
        // stay at 4 and the button stays usable.
        if (firstUse) Click(Dialog<DialogMenu>.Instance.btnClose);
        else Assert.Equal("Not enough ruby!", Dialog<NotificationMenu>.Instance.txtMessage.text);

        Engine.Advance(4);
        Assert.Equal(1000, zombie.health);
        Assert.Null(Dialog<NotificationCallBackupMenu>.Instance);
        Assert.Equal(4, PlayerPrefsManager.GetRubys());
        Assert.True(Hud.buttonUseMissile.interactable);
        AssertNoExceptions();
    }

    [Fact]
    public void ZombieHitsLowerTheHealthBarWeakenTheArmourShakeTheCameraAndAtZeroThePlayerDiesOnce()
    {
        Play();
        PlayerController player = Player;
        int died = 0;
        // The wrapper counts deaths while still calling the original handler.
        Action handler = player.OnPlayerDied;
        player.OnPlayerDied = () => { died++; handler(); };
        Vector3 camera = Camera.main.transform.position;
        StepUntil(() => player.Health < 100);
        // Out of 100 health, the first hit leaves 40: fill 0.4 and text "40". That is at or below
        // half but above a fifth, so the middle armour image shows.
        Assert.Equal(0.4f, Hud.playerHealthBar.healthBarImage.fillAmount, 3);
        Assert.Equal("40", Hud.playerHealthBar.healthText.text);
        Assert.True(Hud.hurtEffect.hurtImage.color.a > 0);
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(player.playerBaries, b => b.activeSelf));
        Engine.Advance(0.5f);
        // Within half a second the camera returns to its place and the hurt flash fades to 0.
        Assert.Equal(camera, Camera.main.transform.position);
        Assert.Equal(0, Hud.hurtEffect.hurtImage.color.a);

        StepUntil(() => died == 1);
        Assert.Equal("0", Hud.playerHealthBar.healthText.text);
        Assert.True(player.playerBaries[2].activeSelf);
        // A hit after death does not call the death handler a second time.
        player.Hurt(10);
        Assert.Equal(1, died);
        StepUntil(() => Menu<ReviveMenu>.Instance != null);
        AssertNoExceptions();
    }

    /// <summary>
    /// From 100 health: 49 leaves 51 (image 0), 50 leaves 50 (image 1), 79 leaves 21 (image 1) and
    /// 80 leaves 20 (image 2).
    /// </summary>
    [Theory]
    [InlineData(49, 0)]
    [InlineData(50, 1)]
    [InlineData(79, 1)]
    [InlineData(80, 2)]
    public void TheArmourTurnsWeakAtHalfHealthAndBrokenAtAFifth(float damage, int shown)
    {
        Play();
        Player.Hurt(damage);
        Assert.Equal(new[] { shown }, Array.FindAll(new[] { 0, 1, 2 }, i => Player.playerBaries[i].activeSelf));
        AssertNoExceptions();
    }
}
