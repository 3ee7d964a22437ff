namespace GTEMCorrelation.Tests
{
    using Xunit;

    /// <summary>
    /// The Bessel function that the Calculate button's mode series sums
    /// </summary>
    public class SpecialFunctionTests
    {
        [Fact]
        public void J0IsTheBesselFunctionOfOrderZero()
        {
            Assert.Equal(1.0, SpecialFunction.j0(0.0), 9);
            Assert.Equal(0.7651976866, SpecialFunction.j0(1.0), 9);
            Assert.Equal(0.0, SpecialFunction.j0(2.404825557695773), 9);
        }
    }
}
