/*
 * Message 455 links a scene item's view id to a name, after the usual sender id and target byte.
 * Marshal and Unmarshal handle the four fields in the same order.
 */
using Melvolin;

// c-s broadcast
public class SetSceneItemID : WitProtocol
{
    public uint m_iID;
    public byte m_iProtoTarget;		// PROTO_TARGET_TYPE
    public uint m_iItemViewID;
    public string m_sItemName;

    public const int PROTO_TYPE = 455;

    public SetSceneItemID(uint iID = 0, byte iProtoTarget = 0, uint iItemViewID = 0, string sItemName = "")
        : base(PROTO_TYPE)
    {
        m_iID = iID;
        m_iProtoTarget = iProtoTarget;
        m_iItemViewID = iItemViewID;
        m_sItemName = sItemName;
    }
    public override WitProtocol Clone()
    {
        return new SetSceneItemID();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_iID);
        rhsOS.Write(m_iProtoTarget);
        rhsOS.Write(m_iItemViewID);
        rhsOS.Write(m_sItemName);
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        rhsOS.Read(ref m_iID);
        rhsOS.Read(ref m_iProtoTarget);
        rhsOS.Read(ref m_iItemViewID);
        // The string is read by reference, so Unmarshal replaces the name field with the value
        // read. Nested types, by contrast, are passed as an existing object.
        rhsOS.Read(ref m_sItemName);
        return rhsOS;
    }
};
