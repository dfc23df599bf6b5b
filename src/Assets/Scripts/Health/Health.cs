/*
 * Tracks player health in the same way as HP_Enemy. A hit that does not kill plays "Hurt" and
 * disables Playertest for _time seconds. The killing hit plays "Dead" and disables it for good.
 * HealthBar reads currentHealth each frame, and pressing E deals 10% of HPMax as damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] public float HPMax;
    [SerializeField] private float _time;
    private bool isDead = false;

    public float currentHealth
    {
        get;
        private set;
    }
    private Animator anim;
    private void Awake()
    {
        // Health starts full in Awake, so HealthBar shows a full bar on its first Update.
        currentHealth = HPMax;
        anim = GetComponent<Animator>();
    }
    public void TakeDamage(float _damage)
    {
        if (isDead)
        {
            return;
        }
        // Example: with HPMax 100 and 5 health left, a hit of 10 clamps to 0 instead of going
        // negative.
        currentHealth = Mathf.Clamp(currentHealth - _damage, 0, HPMax);
        if (currentHealth > 0)
        {
            StartCoroutine(TimeWait(_time));
            anim.SetTrigger("Hurt");
        }
        else
        {
            if (!isDead)
            {
                anim.SetTrigger("Dead");
                GetComponent<Playertest>().enabled = false;
                isDead = true;
            }

        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            // With HPMax 100, each E press removes 10, so ten presses kill; PlayerController also
            // uses E to toggle its sit flag.
            TakeDamage(HPMax * 0.1f);
            Debug.Log("10%hp");
        }
    }
    // đợi t giây ==> set componnent
    IEnumerator TimeWait(float _time)
    {
        // Disabling Playertest stops its Update and FixedUpdate, so movement, jump and crouch
        // input are ignored until the wait ends.
        GetComponent<Playertest>().enabled = false;
        yield return new WaitForSeconds(_time);
        if (!isDead)
        {
            GetComponent<Playertest>().enabled = true;
        }
    }
}
