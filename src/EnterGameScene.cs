/*
 * Message 257 has no body. Marshal and Unmarshal return the stream untouched, so the type number
 * alone carries the meaning.
 */
using Melvolin;

// cs broadcast room,START
public class EnterGameScene : WitProtocol
{
    public const int PROTO_TYPE = 257;

    public EnterGameScene()
        : base(PROTO_TYPE)
    {
    }
    public override WitProtocol Clone()
    {
        return new EnterGameScene();
    }
    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        return rhsOS;
    }
    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        return rhsOS;
    }
};
