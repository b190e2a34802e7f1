/*
 * Wraps an opaque WitOctets byte block as message type 101 and writes or reads it as one value
 * without looking inside. A null argument gets an empty block, and Clone returns a new empty
 * instance, not a copy.
 */
using Melvolin;

// main protocol type
public class CommonProtocol : WitProtocol
{
    // normal protocol
    public WitOctets m_sProtocol;

    // construct
    public CommonProtocol(WitOctets sProtocol = null)
        : base(101)
    {
        if (null == sProtocol)
        {
            m_sProtocol = new WitOctets();
        }
        else
        {
            m_sProtocol = sProtocol;
        }
    }

    public override WitProtocol Clone()
    {
        return new CommonProtocol();
    }

    public override WitOctetsStream Marshal(WitOctetsStream rhsOS)
    {
        rhsOS.Write(m_sProtocol);
        return rhsOS;
    }

    public override WitOctetsStream Unmarshal(WitOctetsStream rhsOS)
    {
        rhsOS.Read(m_sProtocol);
        return rhsOS;
    }
}
