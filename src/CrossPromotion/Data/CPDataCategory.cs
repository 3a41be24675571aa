/*
 * Groups products under a numeric category id that is fixed at construction; the product list
 * starts empty and can still be changed.
 */
using System.Collections.Generic;

namespace DRATEREX.CrossPromotion.Data
{
    public class CPDataCategory
    {
        public readonly float categoryId;
        public List<CPDataProduct> categoryProducts;

        public CPDataCategory(float categoryId)
        {
            this.categoryId = categoryId;
            this.categoryProducts = new List<CPDataProduct>();
        }
    }
}
