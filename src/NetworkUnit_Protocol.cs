/*
 * Defines packet types for player actions and a two-component vector used inside them. Each
 * protocol passes its ProtocolId to the base constructor. Marshal writes the fields in the same
 * order Unmarshal reads them back: sender id, target byte, then the payload, so both sides must
 * keep that order. Clone returns a fresh default instance, not a copy of the fields.
 */
using Melvolin;


/// <summary>
/// 二维向量
/// </summary>
public class WitVector2 : WitMarshalData
{
    public float m_fX;
    public float m_fY;

    public WitVector2(float fX = 0, float fY = 0)
    {
        m_fX = fX;
        m_fY = fY;
    }

    /// <summary>
    /// Returns a zero vector rather than a copy of this one.
    /// </summary>
    public override WitMarshalData Clone()
    {
        return new WitVector2(0, 0);
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        // Stored as fixed point: the value times 10000, truncated to int. For example, 1.23456
        // becomes 12345 and reads back as 1.2345; magnitudes above about 214748 do not fit in an
        // int.
        rhsOS.Write((int)(m_fX * 10000));
        rhsOS.Write((int)(m_fY * 10000));

        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        int x = 0;
        int y = 0;

        rhsOS.Read(ref x);
        rhsOS.Read(ref y);

        // Undoes the scaling from Marshal, so precision is limited to 0.0001.
        m_fX = x * 0.0001f;
        m_fY = y * 0.0001f;

        return rhsOS;
    }
}


/// <summary>
/// 玩家移动
/// </summary>
public class PlayerMoveSync : WitProtocol
{
    public uint m_iId;
    public byte m_iProtoTarget;
    public WitVector2 m_sMoveDir;

    public PlayerMoveSync(uint iId = 0, byte iProtoTarget = 0, WitVector2 sMoveDir = null) :
        base((int)ProtocolId.PLAYER_MOVE_SYNC)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        // A null vector is replaced by a zero one because Unmarshal reads into m_sMoveDir and
        // needs an existing instance.
        if (sMoveDir == null)
        {
            m_sMoveDir = new WitVector2(0, 0);
        }
        else
        {
            m_sMoveDir = sMoveDir;
        }
    }

    public override  WitProtocol Clone()
    {
 	     // A zeroed instance whose nested vector is already allocated, ready for Unmarshal to
 	     // fill.
 	     return new PlayerMoveSync(0, 0, null); 
    }

    public override  WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
 	    rhsOS.Write(m_iId);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_sMoveDir);

        return rhsOS;
    }

    public override  WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
 	     rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);
        // Without ref, this call cannot replace m_sMoveDir, so it fills the existing vector
        // object.
        rhsOS.Read(m_sMoveDir);

        return rhsOS; 
    }
}


/// <summary>
/// 玩家射击
/// </summary>
public class PlayerShootSync : WitProtocol
{
    public uint m_iId;
    public byte m_iProtoTarget;
    public WitVector2 m_sFaceDir;

    public PlayerShootSync(uint iId = 0, byte iProtoTarget = 0, WitVector2 sFaceDir = null) :
        base((int)ProtocolId.PLAYER_SHOOT_SYNC)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        // Same null substitution as PlayerMoveSync, needed because Unmarshal fills m_sFaceDir in
        // place.
        if (sFaceDir == null)
        {
            m_sFaceDir = new WitVector2(0, 0);
        }
        else
        {
            m_sFaceDir = sFaceDir;
        }
    }

    public override WitProtocol Clone()
    {
        return new PlayerShootSync(0, 0, null);
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_iId);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_sFaceDir);

        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);
        rhsOS.Read(m_sFaceDir);

        return rhsOS;
    }
}
    

// 角色位置、欧拉角旋转(水平方向)
public class PlayerTransformSync : WitProtocol
{
    /// <summary>
    /// m_iId receives the sending view's ViewID and m_iProtoTarget a SendTarget value cast to byte,
    /// as PlayerNetworkView.SyncTransform shows.
    /// </summary>
    public uint m_iId;
    public byte m_iProtoTarget;
    public WitVector3 m_sPosition;
    public float m_fEularY;

    public PlayerTransformSync(uint iId = 0, byte iProtoTarget = 0, WitVector3 sPosition = null, float fEularY = 0) : 
        base((int)ProtocolId.PLAYER_TRANS_SYNC)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        // m_sPosition must be non-null for the in-place read in Unmarshal, so null becomes the
        // origin.
        if (sPosition == null)
        {
            m_sPosition = new WitVector3(0, 0, 0);
        }
        else
        {
            m_sPosition = sPosition;
        }
        m_fEularY = fEularY;
    }

    public override WitProtocol Clone()
    {
        return new PlayerTransformSync(0, 0, null, 0);
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_iId);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_sPosition);
        // The yaw goes through the float overload of Write rather than being scaled to an int like
        // WitVector2.
        rhsOS.Write(m_fEularY);

        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        // Must mirror Marshal exactly: id, target, position, then yaw.
        rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);
        rhsOS.Read(m_sPosition);
        rhsOS.Read(ref m_fEularY);

        return rhsOS;
    }
}


/// <summary>
/// 玩家使用技能
/// </summary>
public class PlayerUseSkill : WitProtocol
{
    public uint m_iId;
    public byte m_iProtoTarget;
    public int m_iSkillID;
    /// <summary>
    /// The level is a byte, so only 0 to 255 can be sent.
    /// </summary>
    public byte m_iSkillLevel;

    public PlayerUseSkill(uint iId = 0, byte iProtoTarget = 0, int iSkillID = 0, byte iSkillLevel = 0) :
        base((int)ProtocolId.PLAYER_USE_SKILL)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iSkillID = iSkillID;
        m_iSkillLevel = iSkillLevel;
    }

    public override WitProtocol Clone()
    {
        return new PlayerUseSkill(0, 0, 0, 0);
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_iId);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_iSkillID);
        rhsOS.Write(m_iSkillLevel);

        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);
        // m_iSkillID is a full int while the level is one byte, so the reader must use the same
        // field types or every later field shifts.
        rhsOS.Read(ref m_iSkillID);
        rhsOS.Read(ref m_iSkillLevel);

        return rhsOS;
    }
}

/// <summary>
/// 玩家使用道具
/// </summary>
public class PlayerUseItem : WitProtocol
{
    public uint m_iId;
    public byte m_iProtoTarget;
    public int m_iItemID;

    public PlayerUseItem(uint iId = 0, byte iProtoTarget = 0, int iItemID = 0) :
        base((int)ProtocolId.PLAYER_USE_ITEM)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
        m_iItemID = iItemID;
    }

    public override WitProtocol Clone()
    {
        return new PlayerUseItem(0, 0, 0);
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_iId);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_iItemID);

        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);
        rhsOS.Read(ref m_iItemID);

        return rhsOS;
    }

}

/// <summary>
/// Carries no payload beyond the sender id and the target byte.
/// </summary>
public class PlayerResurrection : WitProtocol
{
    public uint m_iId;
    public byte m_iProtoTarget;

    public PlayerResurrection(uint iId = 0, byte iProtoTarget = 0
        ) :
        base((int)ProtocolId.PLAYER_RESURRECTION)
    {
        m_iId = iId;
        m_iProtoTarget = iProtoTarget;
    }

    public override  WitProtocol Clone()
    {
 	    return new PlayerResurrection(0, 0); 
    }

    public override  WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
 	     rhsOS.Write(m_iId);
         rhsOS.Write(m_iProtoTarget);

         return rhsOS;
    }

    public override  WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
 	    rhsOS.Read(ref m_iId);
        rhsOS.Read(ref m_iProtoTarget);

        return rhsOS;
    }
}
