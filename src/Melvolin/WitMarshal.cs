/*
 * Declares the base for anything that writes itself to and reads itself from a WitOctetsStream,
 * plus a Clear hook.
 */
namespace Melvolin
{
    public abstract class WitMarshal
    {
        // marshal/unmarshal for all the macro types in the whole system
        public abstract WitOctetsStream Marshal(WitOctetsStream rhsOS);
        public abstract WitOctetsStream Unmarshal(WitOctetsStream rhsOS);
        public virtual bool Clear()
        {
            return true;
        }
    }
}
