/*
 * Abstract drinkable base: by default it reports a consumable, white, empty container and returns
 * true from Consume and Fill without changing anything; subclasses override these members to track
 * real contents.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public abstract class ItemGeneralDrinkable : ItemDraggable {
        [HideInInspector]
        public DrinkSpecialEffectType EffectType;

        public virtual bool IsConsumable { get { return true; } }
        public virtual Color LiquidColor { get { return Color.white; } }
        public virtual bool IsEmpty { get { return true; } }

        public virtual bool Consume() {
            return true;
        }

        public virtual bool Fill(Color c, bool playSound = true) {
            return true;
        }

        public virtual bool IsCanFiilOther { get { return true; } }
    }
}
