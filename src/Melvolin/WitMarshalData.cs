/*
 * Extends WitMarshal with an abstract Clone that returns another WitMarshalData.
 */
namespace Melvolin
{
    // marshalling class for data
    public abstract class WitMarshalData : WitMarshal
    {
        public abstract WitMarshalData Clone();
    }
}
