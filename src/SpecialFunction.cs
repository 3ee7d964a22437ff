namespace GTEMCorrelation
{
    using MathNet.Numerics;

    /// <summary>
    /// Special functions used by the correlation calculation
    /// </summary>
    public static class SpecialFunction
    {
        /// <summary>
        /// Bessel function of the first kind, order zero
        /// </summary>
        public static double j0(double x)
        {
            return SpecialFunctions.BesselJ(0, x);
        }
    }
}
