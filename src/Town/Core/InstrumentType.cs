/*
 * Instruments in blocks: Violin 0 and Piano 1, Bongo to RedDrum at 100–112, Saxophone to
 * OrganUnderwater at 200–203, and None = -1. The default value 0 is Violin.
 */
namespace DRATEREX.Town.Core
{
    public enum InstrumentType
    {
        Violin,
        Piano,

        Bongo = 100,
        Cello,
        Glockenspiel,
        Guitar,
        Trumpet,
        GoldenViolin,
        HighDrum,
        LowDrum,
        Ukelele,
        StemMic,
        Harp,
        Lyre,
        RedDrum,

        Saxophone = 200,
        ElectricPiano,
        OrganNormal,
        OrganUnderwater,

        None = -1
    }
}
