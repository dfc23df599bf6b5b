/*
 * Keeps an enemy's health. Each hit lowers it within 0..HP_EnemyMax. A hit that does not kill
 * disables the Enemy component for _time seconds through TimeWait. The killing hit disables it for
 * good and sets isDead, which makes later damage return early and keeps TimeWait from enabling it
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HP_Enemy : MonoBehaviour
{
    [SerializeField] private float HP_EnemyMax;
    [SerializeField] private float CurrentHP_Enemy;
    [SerializeField] private float _time;
    private bool isDead = false;
    private Animator Anim;
    private void Awake()
    {
        // Health is filled in Awake, so any serialized CurrentHP_Enemy value is replaced by the
        // maximum.
        CurrentHP_Enemy = HP_EnemyMax;
        Anim = GetComponent<Animator>();
    }

    public void EnemyTakeDamge(float _damageEnemy)
    {
        if (isDead)
        {
            return;
        }
        // Example: with 10 HP left, a hit of 15 clamps to 0 and takes the death branch; a negative
        // amount heals, but never above the maximum.
        CurrentHP_Enemy = Mathf.Clamp(CurrentHP_Enemy - _damageEnemy, 0, HP_EnemyMax);
        if (CurrentHP_Enemy > 0)
        {
            StartCoroutine(TimeWait(_time));
        }
        else
        {
            if (!isDead)
            {
                isDead = true;
                GetComponent<Enemy>().enabled = false;
                Debug.Log("die");
            }
        }
    }
    IEnumerator TimeWait(float _time)
    {
        GetComponent<Enemy>().enabled = false;
        yield return new WaitForSeconds(_time);
        if (!isDead)
        {
            GetComponent<Enemy>().enabled = true;
        }
    }
}
