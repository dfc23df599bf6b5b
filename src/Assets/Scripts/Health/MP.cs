/*
 * Handles mana that running drains and rest refills. While Playertest reports running, mana drains
 * at rateManaDown per second and any refill coroutine is stopped. Otherwise a single RegenerateMP
 * coroutine waits restoreDelay, then adds rateManaUp per second until mana is full or running
 * starts again. Playertest needs currentMP above zero to run, and DecreaseMP clears the running
 * flag once mana hits zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MP : MonoBehaviour
{
    [SerializeField] public float maxMP;
    [SerializeField] public float rateManaDown;
    [SerializeField] public float rateManaUp;
    [SerializeField] private float restoreDelay;

    /// <summary>
    /// Stays true through the delay and the refill so that Update starts only one regeneration at a
    /// time.
    /// </summary>
    bool isRegenerating = false;
    Coroutine regenerateRoutine;
    Playertest Playertest;
    public float currentMP
    {
        get;
        private set;
    }
    void Awake()
    {
        currentMP = maxMP;
        Playertest = GetComponent<Playertest>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Playertest.isRunning)
        {
            DecreaseMP();

        if (regenerateRoutine != null)
        {
            StopCoroutine(regenerateRoutine);
            regenerateRoutine = null;
        }
        // Clearing the flag while running means the next frame without running starts the
        // restoreDelay wait again from zero.
        isRegenerating = false;
        }else
        {
             if(!isRegenerating)
             {
            regenerateRoutine = StartCoroutine(RegenerateMP());
             }
        }
    }
    private void DecreaseMP()
    {
        // Example: a rate of 10 over a 0.02 s frame removes 0.2 mana.
        currentMP -= rateManaDown * Time.deltaTime;

        currentMP = Mathf.Clamp(currentMP, 0, maxMP);

        if (currentMP <= 0)
        {
            // Playertest.Run sets isRunning again every FixedUpdate, and its currentMP > 0 check
            // is what keeps running off.
            Playertest.isRunning = false;
        }
    }
    IEnumerator RegenerateMP()
    {
        isRegenerating = true;
        yield return new WaitForSeconds(restoreDelay);
        // The loop also stops as soon as running starts, even if mana is not yet full.
        while (currentMP < maxMP && !Playertest.isRunning)
        {
            currentMP += rateManaUp* Time.deltaTime;
            currentMP = Mathf.Clamp(currentMP, 0, maxMP);
            yield return null;   
        }
        isRegenerating =false;
    }
}
