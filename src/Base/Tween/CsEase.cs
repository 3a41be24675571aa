namespace DRATEREX.Base.Tween
{
    /// <summary>
    /// Base of the Penner ease families; on its own it is linear. t is the elapsed time, b the
    /// start, c the change and d the duration. Families hide these with their own curves.
    /// </summary>
    class CsEase
    {
        public static double EaseIn(double t, double b, double c, double d)
        {
            return c * t / d + b;
        }

        public static double EaseOut(double t, double b, double c, double d)
        {
            return c * t / d + b;
        }

        public static double EaseInOut(double t, double b, double c, double d)
        {
            return c * t / d + b;
        }
    }
}
