/*
 * Quintic easing: with elapsed time t, duration d, start value b and total change c, each method
 * returns b at t = 0 and b + c at t = d.
 */
namespace DRATEREX.Base.Tween
{
    class CsStrong : CsEase
    {
        /// <summary>
        ///  easeIn  action
        /// </summary>
        public new static double EaseIn(double t, double b, double c, double d)
        {
            return c * (t /= d) * t * t * t * t + b;
        }
        

        /// <summary>
        ///  easeOut action 
        /// </summary>
        public new static double EaseOut(double t, double b, double c, double d)
        {
            return c * ((t = t / d - 1) * t * t * t * t + 1) + b;
        }


        /// <summary>
        ///  easeInOut action 
        /// </summary>
        public new static double EaseInOut(double t, double b, double c, double d)
        {
            // Time is rescaled to the range 0..2, so t = d/4 becomes 0.5 and returns c/2 * 0.5^5 +
            // b = c/64 + b; the second half mirrors this curve up to b + c.
            if ((t /= d / 2) < 1) return c / 2 * t * t * t * t * t + b;
            return c / 2 * ((t -= 2) * t * t * t * t + 2) + b;
        }

    }
}
