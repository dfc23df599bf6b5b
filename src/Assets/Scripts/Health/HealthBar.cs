/*
 * Each frame, copies the player's health and MP ratios into the fill amounts of the two
 * current-value images. The total images are set full once in Start and stay full behind them.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthBar : MonoBehaviour
{
    [Header("HP")]
    [SerializeField] private Health playerHealth;
    [SerializeField] private Image totalHealthBar;
    [SerializeField] private Image currentHealthBar;

    [Header("MP")]
    [SerializeField] private MP playerMP;
    [SerializeField] private Image totalMPBar;
    [SerializeField] private Image currentMPBar;

    // Start is called before the first frame update
    void Start()
    {
        totalHealthBar.fillAmount = 1;
        totalMPBar.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        updateHealhBar();
        updateMPBar();
    }
    private void updateHealhBar()
    {
        // fillAmount runs from 0 to 1; for example, 25 of 100 health fills a quarter of the bar.
        currentHealthBar.fillAmount = playerHealth.currentHealth / playerHealth.HPMax;
    }
    private void updateMPBar()
    {
        currentMPBar.fillAmount = playerMP.currentMP / playerMP.maxMP;
    }
}
