/*
 * Contract for a special skill: a read-only cooldown counter, a settable cooldown time, an id and
 * status flags, plus start, update and end calls.
 */
using UnityEngine;

public interface ISpecialSkill
{
    float CDCounter { 
        get;
    }
    
    float CDTime {
        get;
        set;
    }
    
    int SkillID {
        get;
    }
    
    bool Active{
        get;
    }

    bool Avaliable
    {
        get;
    }

    bool Driving {
        get;
    }
    
    void StartSkill ();
    void UpdateSkill ();
    void EndSkill ();
}
