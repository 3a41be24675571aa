/*
 * Lets code set which area this attach slot falls back to; ticket chains use it to point a slot at
 * the next ticket's slot or to clear it with null.
 */
namespace DRATEREX.Town.Mall {
    using DRATEREX.Town.Core;

    public class MallArcadeTicketItemTicketSlot : ActionAreaAttachSlot {
        public void SetFallbackArea(ActionArea area) {
            fallbackArea = area;
        }
    }
}
