/*
 * Controls the player in a vertical jumping game. Tilt moves the ninja sideways, while pickups,
 * enemies and landing triggers call its public methods, and each bounce zeroes the velocity and
 * adds an upward impulse. Update handles pause, strikes, death and revival, and the horizontal
 * bounds, while FixedUpdate makes the camera follow the ninja's height. Landing and
 * AnimatorController share state: 0 means airborne, 1 means a landing was registered, and 2 means
 * the End clip was started, after which a bounce returns it to 0. Jump strength is JumpForce plus
 * ExtraForce from rice plus SpecialForce from MasterJumper.
 */
using UnityEngine;

public class NinjaController : IGame
{
    #region Sound stuff
    public GameObject TrailGO, TrailTemp;
    public GameObject CoinSound, AttackSound, DeadSound, JumpSound, HiperSound, RiceSound, PokonanieSound;
    public GameObject SamuraiAttackSound, ShurikeniAttackSound, DragonAttackSound,
        SamuraiDeadSound, ShurikeniDeadSound, DragonDeadSound;
    public GameObject isSamuraiAttackSound, isShurikeniAttackSound, isDragonAttackSound,
        isSamuraiDeadSound, isShurikeniDeadSound, isDragonDeadSound;
    #endregion

    /// <summary>
    /// minMax is the half-width of the allowed horizontal range.
    /// </summary>
    public float JumpForcePerPlatform, minMax = 4, JumpForce = 1100, MoveForce = 8;
    public SpriteRenderer Sword;

    private Loader Loader;
    private SceneManager SceneManager;
    private Animator animator;
    private bool isDie, isJump, isRice, isAttack;
    private float RiceTimer, ExtraForce, SpecialForce, AttackTimer;
    private GameObject targetEnemy;
    private bool isBlock, isJumpAfterAttack;
    private float maxSpeed;
    private Vector2 vel;
    private bool isVelocityStored;
    private Vector3 lastCameraPos;

    private bool canJump;

    private int state;

    public void Awake()
    {
        // The Loader survives from the startup scene, and its name chooses minMax below.
        Loader = (Loader)FindObjectOfType(typeof(Loader));
        SceneManager = (SceneManager)FindObjectOfType(typeof(SceneManager));
        animator = GetComponent<Animator>();

        Sword.sprite = ItemManagerTemp.currentWeapon.game_sprite;
        // The controller is loaded as NinjaLevel plus the one-based armour index, so ID 0 loads
        // NinjaLevel1.
        animator.runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("NinjaLevel" + (ItemManagerTemp.currentArmory.ID + 1), typeof(RuntimeAnimatorController));

        // Variants not listed here, such as HDv2 or Retinav2, keep the serialized minMax.
        if (Loader.name == "HD")
        {
            minMax = 4;
        }
        else if (Loader.name == "SD")
        {
            minMax = 4.75f;
        }
        else if (Loader.name == "Retina")
        {
            minMax = 5.5f;
        }
        // With the default JumpForce of 1100 this gives 220.
        JumpForcePerPlatform = JumpForce / 5;
    }

    public void Update()
    {
        Debug.Log(transform.rigidbody2D.velocity.y);
        // Replaces the velocity with a purely vertical maxSpeed, which drops any horizontal
        // component. maxSpeed stays 0 until a jump, death or revive sets it.
        if (transform.rigidbody2D.velocity.y > maxSpeed)
        {
            transform.rigidbody2D.velocity = Vector3.up * maxSpeed;
        }
        // SpecialForce is recomputed every frame, so toggling MasterJumper affects the next bounce
        // straight away.
        if (SpecialManager.MasterJumper)
        {
            SpecialForce = 200;
        }
        else
        {
            SpecialForce = 0;
        }
        if (isAttack)
        {
            // The body stays kinematic for the whole strike, so gravity does not move it.
            transform.rigidbody2D.isKinematic = isAttack;
            // AttackTimer starts at 1 and falls four times faster than real time. The hit
            // therefore resolves after about 0.25 s, and only once Strike is no longer the current
            // clip.
            AttackTimer -= Time.deltaTime * 4;
            if (AttackTimer < 0)
            {
                if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Strike"))
                {
                    // These messages repeat on every frame past the timer until isAttack is
                    // cleared, for example by AttackFinish.
                    if (SpecialManager.KillerInstictValue > 0)
                    {
                        SpecialManager.KillerInstictValue--;
                        targetEnemy.SendMessage("DeadNow");
                        SpecialManager.RefreshItems();
                    }
                    if (SpecialManager.HeartOfSurvivorValue > 0)
                    {
                        targetEnemy.SendMessage("HeartNow");
                        SpecialManager.RefreshItems();
                    }
                    targetEnemy.SendMessage("AttackFinish", GameManager.CurrentMeters);
                    isJumpAfterAttack = true;
                }
            }
        }
        else
        {
            // The isVelocityStored flag makes the velocity get captured only once when a pause
            // begins and written back only once when it ends.
            if (GameManager.isPaused && !isVelocityStored)
            {
                isVelocityStored = true;
                vel = transform.rigidbody2D.velocity;
            }
            transform.rigidbody2D.isKinematic = GameManager.isPaused;
            if (!GameManager.isPaused && isVelocityStored)
            {
                isVelocityStored = false;
                transform.rigidbody2D.velocity = vel;
            }
        }
        // Nothing below runs while the game is paused or during a strike.
        if (GameManager.isPaused || isAttack)
        {
            return;
        }
        // Once the ninja is falling, the trail is moved under the map so it stays where it was
        // drawn.
        if (transform.rigidbody2D.velocity.y < 0 && TrailTemp != null)
        {
            TrailTemp.transform.parent = GameManager.Map.transform;
            TrailTemp = null;
        }
        UIManager.Get("Game").SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
        float h = 0;
        float x = 0;
        x = Input.acceleration.x;
        // Tilt becomes a step per frame. For example, x 0.2 with deltaTime 0.02 and MoveForce 8
        // gives 0.2 × 1.75 × 0.02 × 8 = 0.056 units.
        h = x * 1.75F * Time.deltaTime * MoveForce;

        // The 0.05 dead zone keeps the facing from flickering when the device is nearly level.
        if (x > .05f)
        {
            transform.localScale = Vector3.one;
        } else if (x < -.05f)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        if (transform.position.x <= -minMax)
        {
            transform.position = new Vector3(-minMax, transform.position.y, 0);
        }
        else if (transform.position.x >= minMax)
        {
            transform.position = new Vector3(minMax, transform.position.y, 0);
        }
        // Falling 9 units below the highest point reached counts as death. At 18 units below, the
        // run either revives or ends.
        if (transform.position.y <= SceneManager.NinjaMaxPosition - 9 && !isDie)
        {
            if (GameManager.isSound)
            {
                Instantiate(DeadSound);
            }
            isDie = true;
        }
        // After a revive the collider stays off until the upward speed drops under 5.
        if (isBlock)
        {
            if (transform.rigidbody2D.velocity.y < 5)
            {
                transform.collider2D.enabled = true;
                isBlock = false;
            }
        }
        // While the ninja is dead its collider is off, so it falls through platforms.
        if (isDie && !isAttack)
        {
            animator.Play("Die");
            UIManager.Get("Game").SendMessage("SetCols", false, SendMessageOptions.DontRequireReceiver);
            if (transform.collider2D.enabled)
            {
                transform.collider2D.enabled = false;
            }
            // FakeDeath is a one-use revive. It gives a 2000 upward push and a 40 speed cap,
            // resets the height record to the current y so the death checks start over, and sets
            // isBlock.
            if (transform.position.y <= SceneManager.NinjaMaxPosition - 18 && SpecialManager.FakeDeath)
            {
                isDie = false;
                isAttack = false;
                animator.Play("Jump");
                UIManager.Get("Game").SendMessage("SetCols", true);
                transform.rigidbody2D.isKinematic = false;
                transform.rigidbody2D.velocity = Vector2.zero;
                transform.rigidbody2D.AddForce(Vector2.up * 2000);
                maxSpeed = 40;
                SceneManager.NinjaMaxPosition = transform.position.y;
                isBlock = true;
                isRice = false;
                ExtraForce = 0;
                SpecialManager.FakeDeath = false;
                SpecialManager.RefreshItems();
            }
            if (transform.position.y <= SceneManager.NinjaMaxPosition - 18 && !SpecialManager.FakeDeath)
            {
                // Without a revive, reaching 18 units below shows the score screen.
                UIManager.Inst("Score");
                UIManager.Set("Score", true);
            }
        }
        else
        {
            // The height record only rises while the ninja is alive. CurrentMeters is y truncated
            // to an int, and negative heights are ignored.
            if (transform.position.y > SceneManager.NinjaMaxPosition)
            {
                SceneManager.NinjaMaxPosition = transform.position.y;
            }
            if (transform.position.y >= 0)
            {
                GameManager.CurrentMeters = (int)transform.position.y;
            }
        }

        AnimatorController();

        // Steering applies after a bounce or while state is 0. Once a platform hit clears isJump
        // during landing states 1 and 2, the ninja holds its x position.
        if (isJump || state == 0)
        {
            transform.position += new Vector3(h, 0, 0);
        }
        // The rice boost lasts RiceTimer seconds and is paused during strikes. Coins and enemies
        // reset the timer to 3.
        if (isRice && !isAttack)
        {
            RiceTimer -= Time.deltaTime;
            if (RiceTimer < 0)
            {
                isRice = false;
                ExtraForce = 0;
            }
        }
    }

    public void FixedUpdate()
    {
        // When the ninja is dead the camera stops following, and its position is recorded.
        if (isDie)
        {
            lastCameraPos = SceneManager.camera.transform.position;
            return;
        }
        // After a revive the camera does not follow the ninja while it is below the view centre.
        if (isBlock)
        {
            if (transform.position.y < SceneManager.camera.transform.position.y)
            {
                return;
            }
        }
        if (transform.position.y > 0)
        {
            // The camera catches up twice as fast while the ninja rises as while it falls, and
            // only above y 0.
            if (transform.rigidbody2D.velocity.y >= 0)
            {
                SceneManager.camera.transform.position = Vector3.Lerp(SceneManager.camera.transform.position, new Vector3(0, transform.position.y, -10), Time.deltaTime * 4);
            }
            else
            {
                SceneManager.camera.transform.position = Vector3.Lerp(SceneManager.camera.transform.position, new Vector3(0, transform.position.y, -10), Time.deltaTime * 2);
            }
        }
    }

    public void GetCoin()
    {
        if (isDie)
        {
            return;
        }
        if (GameManager.isSound)
        {
            Instantiate(CoinSound);
        }
        // Moneymaker doubles the reward: 2 here instead of 1, and 20 instead of 10 in GetJump.
        if (SpecialManager.Moneymaker)
        {
            GameManager.CurrentCoins += 2;
        }
        else
        {
            GameManager.CurrentCoins++;
        }
        if (isRice)
        {
            RiceTimer = 3;
        }
    }

    public void GetJump()
    {
        // Jumps are ignored during a strike and after death.
        if (isAttack)
        {
            return;
        }
        if (isDie)
        {
            return;
        }
        if (GameManager.isSound)
        {
            if (ExtraForce > 0)
            {
                Instantiate(HiperSound);
            }
            else
            {
                Instantiate(JumpSound);
            }
        }
        if (GameManager.isSound)
        {
            Instantiate(CoinSound);
        }
        if (SpecialManager.Moneymaker)
        {
            GameManager.CurrentCoins += 20;
        }
        else
        {
            GameManager.CurrentCoins += 10;
        }
        transform.rigidbody2D.velocity = Vector2.zero;
        // For example, with rice and MasterJumper active the impulse is 1100 + 200 + 200 = 1500.
        transform.rigidbody2D.AddForce(Vector2.up * (JumpForce + ExtraForce + SpecialForce));
        maxSpeed = 30;
    }

    public void GetRice()
    {
        if (GameManager.isSound)
        {
            Instantiate(RiceSound);
        }
        isRice = true;
        // Only one trail is attached at a time; a new one is made only after the previous one was
        // detached.
        if (TrailTemp == null)
        {
            TrailTemp = (GameObject)Instantiate(TrailGO, transform.position, transform.rotation);
            TrailTemp.transform.parent = transform;
        }
        // FasterThanLightening stretches the boost from 4 to 12 seconds.
        if (SpecialManager.FasterThanLightening)
        {
            RiceTimer = 12;
        }
        else
        {
            RiceTimer = 4;
        }
        ExtraForce = 200;
    }

    public void Die()
    {
        isDie = true;
        transform.rigidbody2D.velocity = Vector2.zero;
        transform.rigidbody2D.isKinematic = false;
        // This evaluates as (JumpForce × 1) / 2 in float, so the default JumpForce gives a 550
        // hop.
        transform.rigidbody2D.AddForce(Vector2.up * (JumpForce * 1 / 2));
        maxSpeed = 10;
        isAttack = false;
    }

    public void GetEnemy(GameObject go)
    {
        if (isRice)
        {
            RiceTimer = 3;
        }
        if (GameManager.isSound)
        {
            Instantiate(AttackSound);
        }
        // The enemy is remembered so that Update can message it when the strike resolves.
        targetEnemy = go;
        isAttack = true;
        AttackTimer = 1;
        transform.rigidbody2D.velocity = Vector2.zero;
        animator.Play("Strike");
    }

    public bool isLanding;

    public void Landing()
    {
        if (!isLanding)
        {
            // Only a falling ninja in state 0 registers a landing, so repeated calls while
            // isLanding is set do nothing.
            if (transform.rigidbody2D.velocity.y <= 0 && state == 0)
            {
                isLanding = true;
                state++;
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D col)
    {
        // Clearing isJump stops steering until the next bounce, unless state is back at 0.
        if (col.gameObject.tag == "Platform")
        {
            isJump = false;
        }
    }

    /// <summary>
    /// The count is decremented only while charges remain, so it never goes below zero.
    /// </summary>
    public void HeartNowDelete()
    {
        if (SpecialManager.HeartOfSurvivorValue > 0)
        {
            SpecialManager.HeartOfSurvivorValue--;
            SpecialManager.RefreshItems();
        }
    }

    public void AttackFinish()
    {
        // With rice active the trail restarts at the current position, and the old trail is left
        // in the map.
        if (isRice)
        {
            if (TrailTemp != null)
            {
                TrailTemp.transform.parent = GameManager.Map.transform;
                TrailTemp = null;
            }
            TrailTemp = (GameObject)Instantiate(TrailGO, transform.position, transform.rotation);
            TrailTemp.transform.parent = transform;
        }
        // Nothing happens here unless a strike is in progress. Otherwise physics resumes and the
        // ninja bounces upward.
        if (isAttack)
        {
            isJumpAfterAttack = false;
            isAttack = false;
            if (GameManager.isSound)
            {
                if (ExtraForce > 0)
                {
                    Instantiate(HiperSound);
                }
                else
                {
                    Instantiate(JumpSound);
                }
            }
            transform.rigidbody2D.isKinematic = false;
            transform.rigidbody2D.velocity = Vector2.zero;
            transform.rigidbody2D.AddForce(Vector2.up * (JumpForce + ExtraForce + SpecialForce));
            maxSpeed = 30;
        }
    }

    /// <summary>
    /// These hooks spawn their sound prefab only when sound is on.
    /// </summary>
    public void Pokonanie()
    {
        if (GameManager.isSound)
        {
            Instantiate(PokonanieSound);
        }
    }

    public void Samurai()
    {
        if (GameManager.isSound)
        {
            Instantiate(SamuraiAttackSound);
        }
    }

    public void Dragon()
    {
        if (GameManager.isSound)
        {
            Instantiate(DragonAttackSound);
        }
    }

    public void Shuriken()
    {
        if (GameManager.isSound)
        {
            Instantiate(ShurikeniAttackSound);
        }
    }

    public void SamuraiDead()
    {
        if (GameManager.isSound)
        {
            Instantiate(SamuraiDeadSound);
        }
    }

    public void DragonDead()
    {
        if (GameManager.isSound)
        {
            Instantiate(DragonDeadSound);
        }
    }

    public void ShurikenDead()
    {
        if (GameManager.isSound)
        {
            Instantiate(ShurikeniDeadSound);
        }
    }

    public void AnimatorController()
    {
        // Death and strikes take priority, so the landing sequence waits for them.
        if (isDie || isAttack)
        {
            return;
        }
        if (isLanding)
        {
            // The first pass plays End and moves to state 2. Once End is no longer the current
            // state, the bounce fires and state returns to 0.
            if (!animator.GetCurrentAnimatorStateInfo(0).IsName("End") && state == 1)
            {
                animator.Play("End");
                state = 2;
            }
            else if (!animator.GetCurrentAnimatorStateInfo(0).IsName("End") && state == 2)
            {
                if (GameManager.isSound)
                {
                    if (ExtraForce > 0)
                    {
                        Instantiate(HiperSound);
                    }
                    else
                    {
                        Instantiate(JumpSound);
                    }
                }
                if (isRice)
                {
                    if (TrailTemp != null)
                    {
                        TrailTemp.transform.parent = GameManager.Map.transform;
                        TrailTemp = null;
                    }
                    TrailTemp = (GameObject)Instantiate(TrailGO, transform.position, transform.rotation);
                    TrailTemp.transform.parent = transform;
                }
                isLanding = false;
                transform.rigidbody2D.velocity = Vector2.zero;
                transform.rigidbody2D.AddForce(Vector2.up * (JumpForce + ExtraForce + SpecialForce));
                maxSpeed = 30;
                animator.Play("Jump");
                isJump = true;
                state = 0;
                canJump = false;
            }
        }
    }
}
