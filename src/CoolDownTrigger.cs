/*
 * Gives derived triggers a tick countdown: each checkCoolDown call while the timer is positive
 * uses one tick and returns false. resetCoolDown restarts the countdown scaled by the multiplier.
 */
using UnityEngine;

public abstract class CoolDownTrigger : AbstractTrigger
{
    private int coolDownTickTimer;
    private readonly int coolDown;
    private readonly float multiplierPerReset;


    public CoolDownTrigger(int coolDown, float multiplierPerReset)
    {
        coolDownTickTimer = coolDown;
        this.coolDown = coolDown;
        this.multiplierPerReset = multiplierPerReset;
    }

    protected bool checkCoolDown()
    {
        if (coolDownTickTimer > 0)
        {
            coolDownTickTimer--;
            return false;
        }

        return true;
    }

    protected void resetCoolDown()
    {
        // With coolDown 10 and multiplier 1.5 the timer restarts at 15, so the next fifteen
        // checkCoolDown calls return false.
        coolDownTickTimer = Mathf.RoundToInt(coolDown * multiplierPerReset);
    }
}
