/*
 * Drives the player's ball by applying bonus states and the huge level-up state. Each state sets
 * the power, health and speed that obstacles compare against. Update times these states out, tints
 * the rings and ambient light, and respawns the player when its recent speed stays low. Start
 * subscribes to the player controller's level-up and death events. Death runs a coroutine that
 * swaps in a broken-body prefab, waits, then resets the controller, and each state change sends a
 * start, idle or stop clip to PlayerSounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// collider player object.
/// </summary>
public class ColliderPlayerObject : MonoBehaviour
{
    /// <summary>
    /// The speed.
    /// </summary>
    public float speed = 1f;

    /// <summary>
    /// The health.
    /// </summary>
    public int health;

    /// <summary>
    /// The power.
    /// </summary>
    public int power;

    /// <summary>
    /// The effect timeout.
    /// </summary>
    public static float EFFECT_TIMEOUT = 5f;

    /// <summary>
    /// The huge timeout.
    /// </summary>
    public static float HUGE_TIMEOUT = 10f;

    /// <summary>
    /// The huge time.
    /// </summary>
    public float hugeTime;
    /// <summary>
    /// Set while in the level-up state: TakeBonus ignores every call while it is true, and Update
    /// clears it HUGE_TIMEOUT seconds after hugeTime.
    /// </summary>
    public bool huge;

    public PlayerSounds playerSounds;

    /// <summary>
    /// The boulder object.
    /// </summary>
    public GameObject boulderObject;

    /// <summary>
    /// The boulder animator.
    /// </summary>
    public Animator boulderAnimator;

    /// <summary>
    /// The wings animator.
    /// </summary>
    public Animator wingsAnimator;

    /// <summary>
    /// The rings renderer.
    /// </summary>
    public Renderer ringsRenderer;

    /// <summary>
    /// The bonus effect.
    /// </summary>
    public ColliderBonus.BoosterType bonusEffect;

    /// <summary>
    /// The bonus time.
    /// </summary>
    public float bonusTime;

    /// <summary>
    /// Holds the last 200 squared speeds, one per Update while the scene runs; the stall check only
    /// runs once the buffer is full.
    /// </summary>
    private CircularBuffer<float> velocityHistory = new CircularBuffer<float>(200);

    private Rigidbody playerRigidBody;

    public Color normalEnviromentColor;
    public Color hugeEnviromentColor;
    private Color currentEnviromentColor;

    /// <summary>
    /// The rings fade between these two tints, which differ only in alpha.
    /// </summary>
    private Color disabledRingColor = new Color(1f, 1f, 1f, 0f);
    private Color enabledRingColor = new Color(1f, 1f, 1f, 0.5f);
    private Color currentRingsColor;

    /// <summary>
    /// The dead boulder_prefab.
    /// </summary>
    public GameObject deadBoulder_prefab;

    /// <summary>
    /// The player gui.
    /// </summary>
    public PlayerObjectGUIHyroscope playerGui;

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        playerRigidBody = GetComponent<Rigidbody>();
        currentEnviromentColor = normalEnviromentColor;
        currentRingsColor = disabledRingColor;

        GameCore.instance.playerController.OnLevelUp += OnLevelUp;
        GameCore.instance.playerController.OnDeath += OnDeath;
    }

    /// <summary>
    /// Respawn this instance.
    /// </summary>
    public void Respawn()
    {
        velocityHistory.Clear();

        // Places the player half a unit above the current chunk's start point and clears its
        // motion; the emptied history means the stall check waits for a fresh 200 samples.
        transform.position = GameCore.instance.sceneRunner.currentChunk.startPoint.transform.position + Vector3.up * 0.5f;
        playerRigidBody.velocity = Vector3.zero;
        playerRigidBody.angularVelocity = Vector3.zero;
    }

    /// <summary>
    /// Plays the death.
    /// </summary>
    /// <returns>The death.</returns>
    IEnumerator CoPlayDeath()
    {
        // Stopping the scene first makes the PlayerIdle calls triggered by the two resets below
        // return early, so no state sounds play during death, and it halts the timeouts in Update.
        GameCore.instance.sceneRunner.isRunning = false;
        TakeBonus(ColliderBonus.BoosterType.NONE);
        SetHuge(false);

        // A kinematic body keeps the hidden ball from moving while the broken pieces scatter.
        playerRigidBody.isKinematic = true;
        boulderObject.SetActive(false);

        GameObject newDeadBody = Instantiate(deadBoulder_prefab, transform.position, transform.rotation) as GameObject;

        Rigidbody[] bodyPeaces = newDeadBody.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < bodyPeaces.Length; i++)
        {
            bodyPeaces[i].AddExplosionForce(1f, transform.position, 2f);
            bodyPeaces[i].AddForce(Vector3.forward, ForceMode.Force);
        }

        yield return new WaitForSeconds(3f);

        Destroy(newDeadBody);

        bonusTime = 0f;
        hugeTime = 0f;
        GameCore.instance.playerController.Reset();

        boulderObject.SetActive(true);
    }

    /// <summary>
    /// Takes the bonus.
    /// </summary>
    /// <param name="bonus">Bonus.</param>
    public void TakeBonus(ColliderBonus.BoosterType bonus)
    {
        if (huge)
            return;

        // Stats, animations and sounds change only when the type differs; taking the same bonus
        // again just refreshes bonusTime and so extends its timeout.
        if (bonus != bonusEffect)
        {
            // Leaving the speed bonus puts the wings back to normal, since only that bonus changes
            // them.
            if (bonusEffect == ColliderBonus.BoosterType.SPEED)
            {
                wingsAnimator.SetTrigger("normal");
            }

            switch (bonus)
            {
                case ColliderBonus.BoosterType.POWER:
                    power = 2;
                    health = 2;
                    speed = 1f;
                    boulderAnimator.SetTrigger("attack");

                    playerSounds.PlayerIdle(playerSounds.attackSounds.stateStart, playerSounds.attackSounds.stateIdle);

                    break;
                case ColliderBonus.BoosterType.SHIELD:
                    power = 0;
                    health = 2;
                    speed = 1f;
                    boulderAnimator.SetTrigger("shield");

                    playerSounds.PlayerIdle(playerSounds.defenceSounds.stateStart, playerSounds.defenceSounds.stateIdle);

                    break;
                case ColliderBonus.BoosterType.SPEED:
                    power = 1;
                    health = 0;
                    speed = 2f;
                    boulderAnimator.SetTrigger("speed");
                    wingsAnimator.SetTrigger("speed");

                    playerSounds.PlayerIdle(playerSounds.speedSounds.stateStart, playerSounds.speedSounds.stateIdle);

                    break;
                // NONE restores base stats. The stop clip comes from the bonus being left; with no
                // active bonus it stays null, and CoPlayIdle then switches to normal idle without
                // a transition.
                default :
                    power = 0;
                    health = 0;
                    speed = 1f;
                    boulderAnimator.SetTrigger("normal");


                    AudioClip audio = null;
                    switch (bonusEffect)
                    {
                        case ColliderBonus.BoosterType.POWER :
                            audio = playerSounds.attackSounds.stateStop;
                            break;
                        case ColliderBonus.BoosterType.SHIELD :
                            audio = playerSounds.defenceSounds.stateStop;
                            break;
                        case ColliderBonus.BoosterType.SPEED :
                            audio = playerSounds.speedSounds.stateStop;
                            break;

                    }

                    playerSounds.PlayerIdle(audio, playerSounds.normalIdle);
                    break;
            }
        }
        // Runs on every call that passes the huge check, including repeats of the same bonus.
        bonusTime = Time.time;
        bonusEffect = bonus;
        playerGui.UpdateBonusIcon(bonusEffect);
    }

    /// <summary>
    /// Sets the huge.
    /// </summary>
    /// <param name="huge">If set to <c>true</c> huge.</param>
    public void SetHuge(bool huge)
    {
        playerGui.SetHuge(huge);

        if (huge)
        {
            // The bonus is cleared first so NONE's zeros cannot overwrite the huge stats set next;
            // if already huge, TakeBonus returns at once and changes nothing.
            TakeBonus(ColliderBonus.BoosterType.NONE);
            power = 2;
            health = 2;
            speed = 1f;
            hugeTime = Time.time;
            currentEnviromentColor = hugeEnviromentColor;

            // The stored flag is compared before it is updated, so start and stop sounds play only
            // on a real change; a repeated level-up only restarts the timer.
            if (this.huge != huge)
            {
                playerSounds.PlayerIdle(playerSounds.hugeSounds.stateStart, playerSounds.hugeSounds.stateIdle);
            }
        }
        else
        {
            // Speed is left as it was when leaving the huge state.
            power = 0;
            health = 0;

            currentEnviromentColor = normalEnviromentColor;

            if (this.huge != huge)
            {
                playerSounds.PlayerIdle(playerSounds.hugeSounds.stateStop, playerSounds.normalIdle);
            }
        }

        this.huge = huge;
        boulderAnimator.SetBool("huge", huge);
    }

    /// <summary>
    /// Raises the death event.
    /// </summary>
    private void OnDeath()
    {
        playerSounds.StopAll();
        StartCoroutine(CoPlayDeath());
    }

    /// <summary>
    /// Raises the level up event.
    /// </summary>
    private void OnLevelUp()
    {
        SetHuge(true);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // The rings light up when the squared speed exceeds 1, that is, above 1 unit per second.
        currentRingsColor = playerRigidBody.velocity.sqrMagnitude > 1 ? enabledRingColor : disabledRingColor;

        // Writing sharedMaterial changes the tint for every renderer that uses this material.
        Color temp = ringsRenderer.sharedMaterial.GetColor("_TintColor");
        temp = Color.Lerp(temp, currentRingsColor, Time.deltaTime * 10f);
        ringsRenderer.sharedMaterial.SetColor("_TintColor", temp);

        // The ambient light moves a fraction deltaTime/2 of the remaining gap each frame, about
        // 1/120 at 60 fps.
        RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, currentEnviromentColor, Time.deltaTime / 2f);

        // The visuals above keep easing when the scene is stopped, but the timeouts and the stall
        // check below do not run.
        if (!GameCore.instance.sceneRunner.isRunning)
            return;

        if (huge && Time.time - hugeTime > HUGE_TIMEOUT)
        {
            SetHuge(false);
        }

        // Example: a bonus taken at 12 s with EFFECT_TIMEOUT 5 ends on the first frame after 17 s.
        if (bonusEffect != ColliderBonus.BoosterType.NONE && bonusTime + EFFECT_TIMEOUT < Time.time)
        {
            TakeBonus(ColliderBonus.BoosterType.NONE);
        }

        velocityHistory.Enqueue(playerRigidBody.velocity.sqrMagnitude);

        // At 60 fps the buffer fills after 200 frames, about 3.3 seconds of play.
        if (velocityHistory.Count < velocityHistory.Capacity)
            return;

        float meanVelocity = 0f;
        if (velocityHistory.Count > 0)
        {
            foreach (float item in velocityHistory)
            {
                meanVelocity += item;
            }
            meanVelocity /= velocityHistory.Count;

            // A mean squared speed below 1 means the ball has been nearly still across the whole
            // window.
            if (meanVelocity < 1f)
            {
                Respawn();
            }
        }
    }
}
