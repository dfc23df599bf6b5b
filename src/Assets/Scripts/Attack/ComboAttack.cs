/*
 * Turns keyboard presses into melee actions each frame. J presses play a timed chain of animator
 * triggers, K starts a kick that blocks movement until its animation ends, and L while running
 * fires a special punch with a cooldown. Attack, ApplyPunch and ApplySpecialAttack do the hit
 * detection: each scans a circle for colliders on the enemy layer and either damages them through
 * HP_Enemy or pushes them through KnockBlack. The component reads Playertest's crouching and
 * running flags and writes its canMove flag while a kick lasts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboAttack : MonoBehaviour
{
    /// <summary>
    /// Combo window timer: it counts down by frame time in DoCombo and is reset to x on every
    /// accepted J press.
    /// </summary>
    public float y;
    [Header("Combo Attack")]
    public int numberCombo = 3;
    public float x = 0.8f;
    private bool isAttacking = false;
    /// <summary>
    /// Index added to the "Attack" trigger name, kept in 0..numberCombo; with numberCombo 3 the
    /// triggers run Attack0 through Attack3.
    /// </summary>
    public int combo = 0;

    [Header("Special Attack")]
    private bool isSpecialAttacking = false;
    private float specialAttackCooldown = 2;
    private float specialAttackTimer = 0;
    private bool isKick = false;
    [SerializeField] private float kickDuration;
    [SerializeField] private float knockbackForceSpecial;
    [SerializeField] private float knockbackForcePunch;
    [SerializeField] private GameObject attackPointSpecial;

    [Header("Attack")]
    [SerializeField] private GameObject attackPoint;

    [SerializeField] private float radius;
    [SerializeField] private LayerMask layerEnemy;

    [Header("DamageInEnemy")]
    [SerializeField] private float _dameEnemy;

    private Playertest playertest;

    private Animator ani;
    private void Awake()
    {
        ani = GetComponent<Animator>();
        playertest = GetComponent<Playertest>();
    }
    void Start()
    {
        y = x;
        // Starting the timer at the full cooldown means no SpecialAttack coroutine starts during
        // the first 2 seconds.
        specialAttackTimer = specialAttackCooldown;
    }

    // Update is called once per frame
    void Update()
    {
        if (!playertest.isCrouching)
        {
            DoCombo();

            if (Input.GetKeyDown(KeyCode.K) && !isKick)
            {
                StartCoroutine(Kick());
            }
        }
       // The countdown is outside the crouch check, so the cooldown also elapses while crouching.
       specialAttackTimer -= Time.deltaTime;

        // Once the timer reaches zero, a coroutine starts on every frame until an L press is
        // caught, and the timer keeps going negative until then.
        if (!isAttacking && !isSpecialAttacking && specialAttackTimer <= 0)
        {
            StartCoroutine(SpecialAttack());
        }

    }

    private void DoCombo()
    {
        // Example with x 0.8: after a hit y is 0.8, and J presses during the first 0.2 s do
        // nothing because y is not below 0.6.
        y -= Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.J) && y < 0f)
        {
            isAttacking = true;
            ani.SetTrigger("Attack" + combo);
            y = x;
        }
        else if (Input.GetKeyDown(KeyCode.J) && y > 0 && y < 0.6)
        {
            // The press landed between 0.2 and 0.8 s after the last hit, so the chain moves on and
            // wraps past numberCombo back to 0.
            isAttacking = true;
            combo++;
            if (combo > numberCombo)
            {
                combo = 0;
            }
            ani.SetTrigger("Attack" + combo);
            y = x;
        }
        else if (y < 0 && !Input.GetKeyDown(KeyCode.J))
        {
            // The window ran out with no press, so the attacking flag that blocks the special
            // attack is cleared.
            isAttacking = false;
        }
        // A press with y below zero has already reset y to x, so this reset only happens when no
        // hit was accepted this frame.
        if (y < 0)
        {
            combo = 0;
        }
    }
    IEnumerator SpecialAttack()
    {
        // The key is checked only on the frame the coroutine starts, because nothing yields before
        // this test.
        if (Input.GetKeyDown(KeyCode.L) && playertest.isRunning)
        {
            isSpecialAttacking = true;
            ani.SetTrigger("S_punch");
            specialAttackTimer = specialAttackCooldown;
            // isSpecialAttacking stays true for the whole cooldown, which stops Update from
            // starting new coroutines.
            yield return new WaitForSeconds(specialAttackCooldown);
            isSpecialAttacking = false;
        }
    }
    public void ApplySpecialAttack()
    {
        Collider2D[] hittedEnemies = Physics2D.OverlapCircleAll(attackPointSpecial.transform.position, radius, layerEnemy);
        foreach (Collider2D enemy in hittedEnemies)
        {
            // Pushes away from the player; Knockback normalizes the direction, so distance does
            // not change the strength.
            Vector2 knockbackDirection = (enemy.transform.position - transform.position);
            enemy.GetComponent<KnockBlack>().Knockback(knockbackDirection, knockbackForceSpecial);
        }
    }
    public void ApplyPunch()
    {
        // Uses the same circle as ApplySpecialAttack and differs only in the force applied.
        Collider2D[] hittedEnemies = Physics2D.OverlapCircleAll(attackPointSpecial.transform.position, radius, layerEnemy);
        foreach (Collider2D enemy in hittedEnemies)
        {
            Vector2 knockbackDirection = (enemy.transform.position - transform.position);
            enemy.GetComponent<KnockBlack>().Knockback(knockbackDirection, knockbackForcePunch);
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (attackPointSpecial == null)
        {
            return;
        }
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(attackPointSpecial.transform.position, radius);
    }


    public void Attack()
    {
        // Every collider on layerEnemy inside the circle around attackPoint takes _dameEnemy.
        Collider2D[] hittedEnemies = Physics2D.OverlapCircleAll(attackPoint.transform.position, radius, layerEnemy);
        foreach (Collider2D enemy in hittedEnemies)
        {
            enemy.GetComponent<HP_Enemy>().EnemyTakeDamge(_dameEnemy);
        }
    }
    /// <summary>
    /// Draws the red attack circle all the time, while the yellow special circle appears only when
    /// the object is selected.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPoint.transform.position, radius);
    }
    IEnumerator Kick()
    {
        // Clearing canMove stops Playertest.Move from setting velocity from input during the kick.
        playertest.canMove = false;
        isKick = true;
        ani.SetTrigger("kick");
        yield return new WaitForSeconds(kickDuration);

        // After kickDuration, the wait continues only while layer 0 is in a state named "Kick"
        // that has not finished; in any other state the kick ends at once.
        AnimatorStateInfo animatorStateInfo = ani.GetCurrentAnimatorStateInfo(0);
        while (animatorStateInfo.IsName("Kick") && animatorStateInfo.normalizedTime < 1f)
        {
            yield return null;
            animatorStateInfo = ani.GetCurrentAnimatorStateInfo(0);
        }
        isKick = false;
        playertest.canMove = true;
    }
}
