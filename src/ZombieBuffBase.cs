/*
 * Base for zombie buffs, holding the type, value and owning ZombieBuffManager, with empty begin,
 * update and end hooks for subclasses to override.
 */
using UnityEngine;

public class ZombieBuffBase
{
    public ZombieBuff buffType;
    public bool auto;
    public float buffValue;

    protected ZombieBuffManager buffManager;
    public ZombieBuffBase(ZombieBuff buff, ZombieBuffManager state)
    {
        buffType = buff;
        buffManager = state;
        auto = false;
    }

    public virtual void OnBuffBegin()
    {
    }

    public virtual void OnBuffUpdate()
    {
    }

    public virtual void OnBuffEnd()
    {

    }

    /// <summary>
    /// Maps a ZombieBuff to its subclass; any other value returns null, so callers must check the
    /// result.
    /// </summary>
    public static ZombieBuffBase GetBuffInstance(ZombieBuff buff, ZombieBuffManager buffManager)
    {
        switch (buff)
        {
            case ZombieBuff.Stun:
                return new StunBuff(buffManager);
            case ZombieBuff.Mad:
                return new MadBuff(buffManager);
            case ZombieBuff.Slowdown:
                return new SlowdownBuff(buffManager);
            case ZombieBuff.Burning:
                return new BurnBuff(buffManager);
        }
        return null;
    }
}
