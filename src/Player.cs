/*
 * Drives a touch-controlled 2D platformer character. Each frame, Update counts down the fire
 * cooldown, reads on-screen button touches while the player is alive, and eases horizontal force
 * toward the chosen direction through the CharacterController2d. It then passes the grounded
 * state, dead flag and speed to the Animator. Projectiles come from a pool built once in Start and
 * reused by FireProjectile. Health changes arrive through TakeDamage and GiveHealth, and reaching
 * zero hands over to LevelManager.KillPlayer. Kill and RespawnAt turn collisions and the dead flag
 * off and back on.
 */
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour, ITakeDamage
{
    /// <summary>
    /// Mirrors the sign of transform.localScale.x, and Flip keeps the two in step.
    /// </summary>
    private bool _isFacingRight;
    private CharacterController2d _controller;
    /// <summary>
    /// Holds -1, 0 or 1, set by touch input; multiplied by MaxSpeed it gives the target horizontal
    /// velocity.
    /// </summary>
    private float _normalizedHorizontalSpeed;
    /// <summary>
    /// Muzzle effect instance, created in Start only when FireProjectileEffect is assigned;
    /// FireProjectile uses it only under that same check.
    /// </summary>
    private GameObject effect;

    public float MaxSpeed = 8f;
    /// <summary>
    /// Used as a Lerp rate per second, so a higher value reaches the target speed sooner.
    /// </summary>
    public float SpeedAccelerationOnGround = 10f;
    public float SpeedAccelerationOnAir = 5f;
    public int MaxHealth = 100;

    public Projectile Projectile;
    /// <summary>
    /// Seconds of cooldown written into _canFireIn after each shot.
    /// </summary>
    public float FireRate;
    public Transform ProjectileFireLocation;
    public GameObject FireProjectileEffect;
    public AudioClip PlayerHitSound;
    public AudioClip PlayerShootSound;
    public AudioClip PlayerHealthSound;
    public Animator Animator;
    public GUITexture guiLeft, guiRight, guiFire, guiJump;
    public Texture2D button_left_0, button_left_1, button_right_0, button_right_1,button_fire_0,button_fire_1, button_jump_0, button_jump_1;
    public static bool guiTouch = false;
    public string LevelName;

    /// <summary>
    /// Number of pooled projectiles, and so the most that can be active at once.
    /// </summary>
    public  int poolSize;
    public GameObject objectToInstantiate;

    GameObject[] objects;
    /// <summary>
    /// Counts down every frame. The effect needs it below zero, while a pooled shot only needs it
    /// not above zero.
    /// </summary>
    private float _canFireIn;
     public void Awake()
    {
        _controller = GetComponent<CharacterController2d>();
        // A negative x scale placed in the scene makes the player start facing left.
        _isFacingRight = transform.localScale.x > 0;
        Health = MaxHealth;
        Life = 3;
        // initial normal image of buttons.
        guiLeft.texture = button_left_0;
        guiRight.texture = button_right_0;
        guiFire.texture = button_fire_0;
        guiJump.texture = button_jump_0;

        // to play if the player kill him self and reload the level
        if(AudioListener.pause == true)
        {
            AudioListener.pause = false;
        }

    }

     public void Start()
     {
         if (FireProjectileEffect != null)
         {
             // Parented to the player so the effect follows it and flips with it.
             effect = Instantiate(FireProjectileEffect, ProjectileFireLocation.position, ProjectileFireLocation.rotation) as GameObject;
             effect.transform.parent = transform;
             effect.SetActive(false);
         }

         // Pooled projectiles are not parented, so once fired they move on their own.
         objects = new GameObject[poolSize];
         for (int i = 0; i < poolSize; i++)
         {
             objects[i] = Instantiate(objectToInstantiate, ProjectileFireLocation.position,
                 ProjectileFireLocation.rotation) as GameObject;
             objects[i].SetActive(false);
         }
     }

    public void Update()
    {
        // With FireRate 0.5 and about 60 frames per second, the next shot is allowed roughly 30
        // frames after firing.
        _canFireIn -= Time.deltaTime;

        if (!IsDead)
            HandleInput();

        var movementFactor = _controller.State.IsGrounded ? SpeedAccelerationOnGround : SpeedAccelerationOnAir;

        if (IsDead)
            _controller.SetHorizontalForce(0);
        else
            _controller.SetHorizontalForce(Mathf.Lerp(_controller.Velocity.x, _normalizedHorizontalSpeed * MaxSpeed, Time.deltaTime * movementFactor));

        Animator.SetBool("IsGrounded", _controller.State.IsGrounded);
        Animator.SetBool("IsDead", IsDead);
        // Gives 1 at MaxSpeed and more if the controller moves faster.
        Animator.SetFloat("Speed", Mathf.Abs(_controller.Velocity.x) / MaxSpeed);
    }

    public void FinishLevel()
    {
        // Disabling this component stops Update, so no further input or animator updates run.
        enabled = false;
        _controller.enabled = false;
        collider2D.enabled = false;
    }

    public void Kill()
    {

        // Without collisions, the upward push of 10 lifts the body and then lets it fall through
        // the level.
        _controller.HandleCollisions = false;
        collider2D.enabled = false;
        IsDead = true;
        Health = 0;
        // Life is not bounded below here.
        Life--;
        _controller.SetForce(new Vector2(0, 10));
        _normalizedHorizontalSpeed = 0;

        // initial normal image of buttons.
        guiLeft.texture = button_left_0;
        guiRight.texture = button_right_0;
        guiFire.texture = button_fire_0;
        guiJump.texture = button_jump_0;
    }

    public void RespawnAt(Transform spawnPoint)
    {
        // Respawns always face right.
        if (!_isFacingRight)
            Flip();

        IsDead = false;
        collider2D.enabled = true;
        _controller.HandleCollisions = true;
        transform.position = spawnPoint.position;
        LevelManager.Instance.bgMusic.enabled = true;
        Health = MaxHealth;
    }

    public void TakeDamage(int damage, GameObject instigator)
    {
        if (PlayerHitSound != null)
            AudioSource.PlayClipAtPoint(PlayerHitSound, transform.position);
        FloatingText.Show(string.Format("-{0}!", damage), "PlayerTakeDamageText", new FromWorldPointTextPositioner(Camera.main, transform.position, 3f, 35f));

        // Health is not clamped here and can go negative; any value at or below zero calls
        // KillPlayer.
        Health -= damage;

        if (Health <= 0)
            LevelManager.Instance.KillPlayer();
    }

    public void GiveHealth(int health, GameObject instigator)
    {
        if (PlayerHealthSound != null)
            AudioSource.PlayClipAtPoint(PlayerHealthSound, transform.position);
        FloatingText.Show(string.Format("+{0}!", health), "PlayerGotHealthText", new FromWorldPointTextPositioner(Camera.main, transform.position, 3f, 35f));

        // With Health 90, a 25 pickup and MaxHealth 100, the result is capped at 100.
        Health = Mathf.Min(Health + health, MaxHealth);
    }

    private void HandleInput()
    {
        // The first touch presses buttons and, on release, resets movement and button images, also
        // while a second touch is down. The second touch can press buttons but never releases them.
        if (Input.touchCount >= 1)
        {
               // Touches are ignored unless timeScale is exactly 1, so a paused or slowed game
               // reads no input.
               if (Time.timeScale == 1)
               {
                   if (Input.GetTouch(0).phase == TouchPhase.Began)
                   {
                       // The hit tests are separate ifs, so overlapping buttons can all react to
                       // one touch.
                       if (guiLeft.HitTest(Input.GetTouch(0).position))
                       {
                           _normalizedHorizontalSpeed = -1;
                           if (_isFacingRight)
                               Flip();
                           guiLeft.texture = button_left_1;
                       }

                       if (guiRight.HitTest(Input.GetTouch(0).position))
                       {
                           _normalizedHorizontalSpeed = 1;
                           if (!_isFacingRight)
                               Flip();
                           guiRight.texture = button_right_1;
                       }

                       if (guiFire.HitTest(Input.GetTouch(0).position))
                       {
                           FireProjectile();
                           guiFire.texture = button_fire_1;
                       }
                       // CanJump is checked before the hit test, so a tap on jump while airborne
                       // does nothing.
                       if (_controller.CanJump)
                       {
                           if (guiJump.HitTest(Input.GetTouch(0).position))
                           {
                               _controller.Jump();
                               guiJump.texture = button_jump_1;
                           }
                       }
                   }

                   if (Input.GetTouch(0).phase == TouchPhase.Ended)
                   {
                       _normalizedHorizontalSpeed = 0f;
                       guiLeft.texture = button_left_0;
                       guiRight.texture = button_right_0;
                       guiFire.texture = button_fire_0;
                       guiJump.texture = button_jump_0;
                   }
               }
           }
           
        if (Input.touchCount > 1)
        {
               if (Time.timeScale == 1)
               {
                   if (Input.GetTouch(1).phase == TouchPhase.Began)
                   {
                       if (guiLeft.HitTest(Input.GetTouch(1).position))
                       {
                           _normalizedHorizontalSpeed = -1;
                           if (_isFacingRight)
                               Flip();
                           guiLeft.texture = button_left_1;
                       }

                       if (guiRight.HitTest(Input.GetTouch(1).position))
                       {
                           _normalizedHorizontalSpeed = 1;
                           if (!_isFacingRight)
                               Flip();
                           guiRight.texture = button_right_1;
                       }

                       if (guiFire.HitTest(Input.GetTouch(1).position))
                       {
                           FireProjectile();
                           guiFire.texture = button_fire_1;
                       }
                       if (_controller.CanJump)
                       {
                           if (guiJump.HitTest(Input.GetTouch(1).position))
                           {
                               _controller.Jump();
                               guiJump.texture = button_jump_1;
                           }
                       }
                   }
                }
           }

    }

    void greenFire()
    {
        StartCoroutine(delayGreenFireCo());
    }

    /// <summary>
    /// Restores the fire button image after 0.38 seconds.
    /// </summary>
    IEnumerator delayGreenFireCo()
    {
        yield return new WaitForSeconds(.38f);
        guiFire.texture = button_fire_0;
    }

    void greenJump()
    {
        StartCoroutine(delayGreenJumpCo());
    }

    /// <summary>
    /// Restores the jump button image after 1 second.
    /// </summary>
    IEnumerator delayGreenJumpCo()
    {
        
        yield return new WaitForSeconds(1);
        guiJump.texture = button_jump_0;
    }

     void FireProjectile()
     {

         // The effect and sound depend only on the cooldown, not on whether a free pooled
         // projectile exists.
         if (FireProjectileEffect != null && _canFireIn < 0)
         {
             effect.SetActive(true);
             setEffectFalse();
             if (PlayerShootSound != null)
                 AudioSource.PlayClipAtPoint(PlayerShootSound, transform.position, 0.2f);
         }

         for (int i = 0; i < poolSize; i++)
         {
             // The first free projectile sets _canFireIn to FireRate, so with a positive FireRate
             // the next pass returns and one shot is fired per call.
             if (_canFireIn > 0)
                 return;

             var direction = _isFacingRight ? Vector2.right : -Vector2.right;
             if (!objects[i].activeInHierarchy)
             {
                 objects[i].SetActive(true);
                 // Initialize receives the controller velocity before activate places the
                 // projectile at the fire location.
                 objects[i].GetComponent<SimpleProjectile>().Initialize(direction, _controller.Velocity);
                 objects[i].GetComponent<SimpleProjectile>().activate(ProjectileFireLocation);
                 Animator.SetTrigger("Fire");
                 _canFireIn = FireRate;
             }
         }
     }

     public void setEffectFalse()
     {
         StartCoroutine(setEffectFalseCo());
     }

    /// <summary>
    /// Each shot starts its own coroutine, so rapid shots queue several deactivations of the same
    /// effect.
    /// </summary>
    IEnumerator setEffectFalseCo()
     {
         yield return new WaitForSeconds(.4f);
         effect.SetActive(false);
     }

    private void Flip()
    {
        // Negating the x scale mirrors the sprite together with its children, including the muzzle
        // effect.
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        _isFacingRight = transform.localScale.x > 0;
    }

    public int Health { get; private set; }
    public bool IsDead { get; private set; }
    public int Life { get; private set; }
}
