/*
 * Gives the dog a timed bark: an enemy in its trigger is sent fleeing from the dog, then a
 * countdown blocks further barks while a label under the dog shows the seconds left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dog : Pet
{
    public float attackCooldown = 5f;
    public GameObject cooldownLabelPrefab;

    private float cooldownCounter;
    private Transform cooldownLabelHolder;
    private Text cooldownLabel;

    public bool CanAttack
    {
        get { return cooldownCounter <= 0f; }
    }

    protected override void Start()
    {
        base.Start();

        cooldownLabelHolder = transform.Find("cooldown holder");

        // The label is instantiated under the holder, so it follows the dog and goes with it.
        cooldownLabel = Instantiate(cooldownLabelPrefab, cooldownLabelHolder).GetComponentInChildren<Text>();

        cooldownLabel.enabled = false;
    }

    protected override void Update()
    {
        base.Update();

        // Runs only during a cooldown; for attackCooldown 5 the label starts near 5.0 and hides
        // once the counter drops to zero or below.
        if (cooldownCounter > 0f)
        {
            cooldownCounter -= Time.deltaTime;
            cooldownLabel.text = string.Format("{0:0.0}", cooldownCounter);

            if (cooldownCounter <= 0f)
            {
                cooldownLabel.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs every physics step while the colliders overlap, so CanAttack is what limits the bark to
    /// once per cooldown.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag == "Enemy" && CanAttack)
        {
            Bark(col.gameObject.GetComponent<Enemy>());
        }
    }

    public void Bark(Enemy enemy)
    {
        cooldownCounter = attackCooldown;
        cooldownLabel.enabled = true;

        enemy.Flee(myTransform.position);
    }
}
