/*
 * Reports which InstrumentType an object is.
 */
namespace DRATEREX.Town.Core
{
    public interface IInstrument
    {
        InstrumentType GetInstrumentType();
    }
}
